/*
 * Declares a three-member enumeration whose values are assigned implicitly.
 */
namespace CloudContactsAPI
{
    #region Enumerations

    public enum contactlistmode
    {
        /// <summary>
        /// As the first member, group is 0, so default(contactlistmode) equals group.
        /// </summary>
        group,
        enterprise,
        auto
    }

    #endregion
}
