/*
 * Lists horizontal text anchors, left (0) through right (2); AnchorLeft is the default.
 */
namespace galnolin.NBDocumentWrapper
{
    public enum TextShapeHorizontalAnchor
    {
        AnchorLeft = 0,
        AnchorHCenter = 1,
        AnchorRight = 2
    }
}
