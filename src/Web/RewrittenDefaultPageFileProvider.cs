using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;

namespace Lordetro.Em2s.Application.Web;

/// <summary>
/// File provider wrapper that rewrites the base href in the default page (e.g. index.html)
/// to match the current request base path at runtime. This allows the SPA to be served under
/// a sub-path reverse proxy (e.g. /site/tube/) without rebuilding assets.
/// </summary>
internal class RewrittenDefaultPageFileProvider : IFileProvider
{
    /// <summary>
    /// Matches a base tag with a single- or double-quoted href, any spacing and case, and an
    /// optional self-closing slash. Every match is replaced, not only the first.
    /// </summary>
    private static readonly Regex BaseHrefRegex = new Regex(
        @"<\s*base\s+href\s*=\s*(('[^']*')|(""[^""]*""))\s*/?\s*>",
        RegexOptions.IgnoreCase | RegexOptions.Compiled);

    private readonly IFileProvider innerProvider;
    private readonly IHttpContextAccessor httpContextAccessor;
    private readonly string defaultPagePath;
    private readonly PathString basePath;
    /// <summary>
    /// Holds one rewritten copy per combined base path. Entries are never removed, and a cached
    /// copy keeps the content read on first use.
    /// </summary>
    private readonly ConcurrentDictionary<PathString, IFileInfo> defaultPageFileInfos = new ConcurrentDictionary<PathString, IFileInfo>();

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="innerProvider">The inner file provider (physical or embedded).</param>
    /// <param name="httpContextAccessor">Accessor to get current request's PathBase.</param>
    /// <param name="defaultPagePath">Relative path of the default page (e.g. "index.html").</param>
    /// <param name="basePath">MVC base path without trailing slash (e.g. "" for root or "/server" for /server).</param>
    public RewrittenDefaultPageFileProvider(IFileProvider innerProvider, IHttpContextAccessor httpContextAccessor, string defaultPagePath, string basePath)
    {
        this.innerProvider = innerProvider;
        this.httpContextAccessor = httpContextAccessor;
        this.defaultPagePath = defaultPagePath;
        this.basePath = new PathString(basePath);
    }

    public IFileInfo GetFileInfo(string subpath)
    {
        // Only the default page is rewritten, and the name comparison ignores case. Every other
        // path goes to the inner provider unchanged.
        if (!string.Equals(defaultPagePath, subpath, StringComparison.OrdinalIgnoreCase))
            return innerProvider.GetFileInfo(subpath);
        return GetDefaultPageFileInfo();
    }

    public IDirectoryContents GetDirectoryContents(string subpath)
    {
        return innerProvider.GetDirectoryContents(subpath);
    }

    public IChangeToken Watch(string filter)
    {
        return innerProvider.Watch(filter);
    }

    private IFileInfo GetDefaultPageFileInfo()
    {
        var realDefaultPageFileInfo = innerProvider.GetFileInfo(defaultPagePath);
        // A missing page is returned as is, so callers still see Exists as false.
        if (!realDefaultPageFileInfo.Exists)
            return realDefaultPageFileInfo;

        // Prefer this request's actual PathBase when set
        PathString? requestPathBase = httpContextAccessor.HttpContext?.Request.PathBase;
        // Example: PathBase "/site/tube" plus basePath "/server" gives "/site/tube/server", which
        // becomes <base href="/site/tube/server/">.
        var fullBasePath = (requestPathBase ?? PathString.Empty) + basePath;
        // When both parts are empty, the original file is served untouched with the base href it
        // was built with.
        if (!fullBasePath.HasValue)
            return realDefaultPageFileInfo;
        return defaultPageFileInfos.GetOrAdd(fullBasePath, _ => new RewrittenDefaultPageFileInfo(realDefaultPageFileInfo, fullBasePath));
    }

    private class RewrittenDefaultPageFileInfo : IFileInfo
    {
        private readonly IFileInfo realFile;
        private readonly byte[] rewrittenContent;

        public RewrittenDefaultPageFileInfo(IFileInfo realFile, string basePath)
        {
            this.realFile = realFile;
            this.rewrittenContent = Encoding.UTF8.GetBytes(RewriteBaseHref(realFile, basePath));
        }

        public bool Exists => true;
        public bool IsDirectory => false;
        public DateTimeOffset LastModified => realFile.LastModified;
        public string Name => realFile.Name;
        /// <summary>
        /// Null keeps the response from sending the file from disk in place of the rewritten bytes.
        /// </summary>
        public string PhysicalPath => null;
        /// <summary>
        /// This is the UTF-8 byte count of the rewritten content, not the length of the original
        /// file.
        /// </summary>
        public long Length => rewrittenContent.Length;

        public Stream CreateReadStream()
        {
            // Each call gets a new stream over the shared buffer, so concurrent readers each start
            // at position zero.
            return new MemoryStream(rewrittenContent);
        }

        private static string RewriteBaseHref(IFileInfo file, string path)
        {
            using (var stream = file.CreateReadStream())
            using (var reader = new StreamReader(stream))
            {
                var content = reader.ReadToEnd();
                // The trailing slash makes relative asset URLs resolve under the path. TrimStart
                // avoids a double slash: "/site/tube" becomes "/site/tube/".
                var baseHref = string.IsNullOrEmpty(path) ? "/" : "/" + path.TrimStart('/') + "/";
                content = BaseHrefRegex.Replace(content, $"<base href=\"{baseHref}\">");
                return content;
            }
        }
    }
}
