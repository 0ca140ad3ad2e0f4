/*
 * Lists three picture fill modes with fixed values; Stretch is zero and the default.
 */
namespace galnolin.NBDocumentWrapper
{
    public enum PictureFillMode
    {
        Stretch = 0,
        Tile = 1,
        Clip = 2
    }
}
