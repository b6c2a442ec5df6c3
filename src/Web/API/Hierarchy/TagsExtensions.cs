namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

/// <summary>
/// Methods for adding tags to entities.
/// </summary>
public static class TagsExtensions
{
    /// <summary>
    /// Adds the <c>em2s.nav-disabled</c> tag to the collection.
    /// </summary>
    /// <param name="tags">The collection of tags.</param>
    /// <returns>Returns the collection of tags passed as argument.</returns>
    public static Tags DisableNavigation(this Tags tags)
    {
        // Each method adds tags to the given collection and returns it, so calls can be chained.
        // Any duplicate handling is left to Tags.
        tags.Add("em2s.nav-disabled");
        return tags;
    }

    /// <summary>
    /// Adds the <c>AllowViewData</c> tag to the collection.
    /// </summary>
    /// <param name="tags">The collection of tags.</param>
    /// <returns>Returns the collection of tags passed as argument.</returns>
    public static Tags AllowTimeSeriesAnalyticView(this Tags tags)
    {
        tags.Add("AllowViewData");
        return tags;
    }

    /// <summary>
    /// Adds the <c>AllowDataEditionAndValidation</c> tag to the collection.
    /// </summary>
    /// <param name="tags">The collection of tags.</param>
    /// <returns>Returns the collection of tags passed as argument.</returns>
    public static Tags AllowTimeSeriesDataEditionAndValidation(this Tags tags)
    {
        tags.Add("AllowDataEditionAndValidation");
        return tags;
    }

    /// <summary>
    /// Adds the <c>AllowManualDataEntry</c> tag to the collection.
    /// </summary>
    /// <param name="tags">The collection of tags.</param>
    /// <returns>Returns the collection of tags passed as argument.</returns>
    public static Tags AllowTimeSeriesManualDataEntry(this Tags tags)
    {
        tags.Add("AllowManualDataEntry");
        return tags;
    }

    /// <summary>
    /// Adds the <c>AllowDataAdministration</c> tag to the collection.
    /// </summary>
    /// <example>
    /// To also add the <c>CanDeleteData</c> tag:
    /// <code>
    /// AllowTimeSeriesDataAdministration(true)
    /// </code>
    /// </example>
    /// <param name="tags">The collection of tags.</param>
    /// <param name="canDelete">If set to true, also adds the <c>CanDeleteData</c> tag.</param>
    /// <param name="canAcquire">If set to true, also adds the <c>CanAcquireData</c> tag.</param>
    /// <param name="canCompute">If set to true, also adds the <c>CanComputeData</c> tag.</param>
    /// <returns>Returns the collection of tags passed as argument.</returns>
    public static Tags AllowTimeSeriesDataAdministration(this Tags tags, bool canDelete = false, bool canAcquire = false, bool canCompute = false)
    {
        // AllowDataAdministration is always added; the three flags only add permissions on top of
        // it, and they are independent of each other.
        tags.Add("AllowDataAdministration");

        if (canDelete)
        {
            tags.Add("CanDeleteData");
        }

        if (canAcquire)
        {
            tags.Add("CanAcquireData");
        }

        if (canCompute)
        {
            tags.Add("CanComputeData");
        }

        return tags;
    }

    /// <summary>
    /// Adds the <c>ListReports</c> tag to the collection.
    /// </summary>
    /// <param name="tags">The collection of tags.</param>
    /// <param name="canGenerate">if set to <c>true</c>, also adds the <c>GenerateReports</c> tag.</param>
    /// <param name="canEdit">if set to <c>true</c>, also adds the <c>EditReports</c> tag.</param>
    /// <returns>Returns the collection of tags passed as argument.</returns>
    public static Tags AllowUserReports(this Tags tags, bool canGenerate, bool canEdit)
    {
        // ListReports is always added; generate and edit rights are added separately, so editing
        // can be granted without generating.
        tags.Add("ListReports");
        if (canGenerate)
        {
            tags.Add("GenerateReports");
        }

        if (canEdit)
        {
            tags.Add("EditReports");
        }

        return tags;
    }

    /// <summary>
    /// Adds the <c>GenerateDynamicReports</c> tag to the collection.
    /// </summary>
    /// <param name="tags">The collection of tags.</param>
    /// <param name="canEdit">if set to <c>true</c>, also adds the <c>EditDynamicReports</c> tag.</param>
    /// <returns>Returns the collection of tags passed as argument.</returns>
    public static Tags AllowDynamicReports(this Tags tags, bool canEdit)
    {
        // GenerateDynamicReports is always added, and editing is only an addition to it.
        tags.Add("GenerateDynamicReports");
        if (canEdit)
        {
            tags.Add("EditDynamicReports");
        }

        return tags;
    }

    /// <summary>
    /// Adds the <c>em2s.allow.entity.edition.from.workspace</c> tag to the collection.
    /// </summary>
    /// <param name="tags">The collection of tags.</param>
    /// <param name="canConfigureEntityFromWorkspace">if set to <c>true</c>, the tag is added; otherwise nothing is added.</param>
    /// <returns>Returns the collection of tags passed as argument.</returns>
    public static Tags AllowEntityEditionFromWorkspace(this Tags tags, bool canConfigureEntityFromWorkspace)
    {
        // Unlike the other methods, a false flag adds nothing at all.
        if (canConfigureEntityFromWorkspace)
        {
            tags.Add("em2s.allow.entity.edition.from.workspace");
        }

        return tags;
    }
}
