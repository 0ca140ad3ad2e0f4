/*
 * Enumerates link targets with fixed numeric values; NoLink is zero, so a default LinkType means
 * no link.
 */
namespace galnolin.NBDocumentWrapper
{
    public enum LinkType
    {
        NoLink = 0,
        ExternalUrl = 1,
        ExternalFile = 2,
        FirstPage = 3,
        LastPage = 4,
        NextPage = 5,
        PreviousPage = 6,
        PageTitle = 7
    }
}
