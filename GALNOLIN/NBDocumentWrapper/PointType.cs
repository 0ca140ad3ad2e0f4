/*
 * Lists point kinds with explicit values; Bezier is 3, and no member has value 2.
 */
namespace galnolin.NBDocumentWrapper
{
    public enum PointType
    {
        Start = 0,
        Line = 1,
        Bezier = 3
    }
}
