/*
 * Lists vertical text anchors, top (0) through bottom (2); AnchorTop is the default.
 */
namespace galnolin.NBDocumentWrapper
{
    public enum TextShapeVerticalAnchor
    {
        AnchorTop = 0,
        AnchorVCenter = 1,
        AnchorBottom = 2
    }
}
