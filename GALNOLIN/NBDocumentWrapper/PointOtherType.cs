/*
 * Lists extra point markings; None is zero, so a default value carries none.
 */
namespace galnolin.NBDocumentWrapper
{
    public enum PointOtherType
    {
        None = 0,
        Marker = 1,
        LastInClosedSubpath = 2
    }
}
