/*
 * Builds a FederatedModuleBundle from a JSON manifest. Build locates the manifest, either in the
 * ManifestPath directory on disk or at the provider root. It deserializes the manifest with
 * case-insensitive property names. It then checks the data annotations on the bundle, its core and
 * each extension entry. Finally it joins RemoteUri and RemoteEntryFile into the remote entry
 * address. The settable properties must be set before Build is called.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.FileProviders.Physical;
using FendaVia.Em2s;
using Lordetro.Em2s.Application.Modularity.Web;

namespace Lordetro.Em2s.Application.Web
{
    public class FederatedModuleBundleBuilder
    {
        /// <summary>
        /// Looked up at the provider root, or under ManifestPath when that is set.
        /// </summary>
        private const string ManifestFile = "mfe-manifest.json";
        private readonly IFileProvider provider;

        /// <summary>
        /// A trailing slash is added in Build when missing.
        /// </summary>
        public string RemoteUri { get; set; } = string.Empty;

        public string RemoteEntryFile { get; set; } = "remoteEntry.js";

        public FederatedModuleBundleBuilder(IFileProvider provider)
        {
            this.provider = provider;
        }

        public string? ManifestPath { get; set; }

        public bool IsBundlePublished()
        {
            // Counts as published as soon as the provider root has any entry; whether the manifest
            // exists is not checked.
            return this.provider.GetDirectoryContents(string.Empty).Any();
        }
        
        public FederatedModuleBundle Build()
        {
            var bundle = LoadBundleFromManifest();
            this.ValidateBundle(bundle);

            // Example: RemoteUri "./plugins/demo" with the default entry file gives
            // "./plugins/demo/remoteEntry.js".
            var remoteUri = RemoteUri.EndsWith("/") ? RemoteUri : RemoteUri + "/";
            var remoteEntry = remoteUri + RemoteEntryFile;
            
            return new FederatedModuleBundle
            {
                RemoteName = bundle.RemoteName,
                RemoteEntry = remoteEntry,
                Core = bundle.Core,
                Extensions = bundle.Extensions,
            };
        }

        private FederatedModuleBundle LoadBundleFromManifest()
        {
            // The stream is disposed when the method returns.
            using var str = this.LocateBundleManifest().CreateReadStream();

            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            return JsonSerializer.Deserialize<FederatedModuleBundle>(str, options)!;
        }

        private IFileInfo LocateBundleManifest()
        {
            IFileInfo fileInfo;

            // A non-empty ManifestPath bypasses the provider and reads the manifest straight from
            // the file system.
            if (!string.IsNullOrEmpty(this.ManifestPath))
            {
                fileInfo = new PhysicalFileInfo(new FileInfo(Path.Combine(this.ManifestPath, ManifestFile)));
            }
            else
            {
                fileInfo = this.provider.GetFileInfo(ManifestFile);
            }

            if (!fileInfo.Exists)
            {
                // PhysicalPath can be null for providers without physical files, so the message
                // may end without a path.
                throw new FileNotFoundException("Federated module bundle manifest not found. " + fileInfo.PhysicalPath);
            }

            return fileInfo;
        }

        private void ValidateBundle(FederatedModuleBundle bundle)
        {
            // Validator.ValidateObject checks only the given object's own properties, not nested
            // objects, so Core and each extension entry are validated separately; the first
            // failure throws ValidationException.
            this.ValidateObject(bundle);
            this.ValidateObject(bundle.Core);

            this.ValidateObjects(bundle.Extensions?.Common);
            this.ValidateObjects(bundle.Extensions?.Configurator);
            this.ValidateObjects(bundle.Extensions?.Dashboard);
            this.ValidateObjects(bundle.Extensions?.Reporting);
            this.ValidateObjects(bundle.Extensions?.Workspace);
        }

        /// <summary>
        /// A missing extension list is skipped, and null entries are skipped by ValidateObject.
        /// </summary>
        private void ValidateObjects(System.Collections.Generic.IEnumerable<object>? instances)
        {
            if (instances == null)
            {
                return;
            }

            foreach (var instance in instances)
            {
                this.ValidateObject(instance);
            }
        }

        private void ValidateObject(object? instance)
        {
            if (instance == null)
            {
                return;
            }

            var context = new ValidationContext(instance);
            Validator.ValidateObject(instance, context, true);
        }
    }
}
