// Stand-in for Aspose.Slides' licence: it accepts no licence, whatever file, key, setting or date.
using System;

namespace Aspose.Slides
{
    public class License
    {
        public void SetLicense(string licenseName) =>
            throw new InvalidOperationException("The licence \"" + licenseName + "\" cannot be accepted: this Aspose.Slides stand-in takes no licence.");
    }
}
