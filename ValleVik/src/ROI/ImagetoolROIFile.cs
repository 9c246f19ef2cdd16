/*
 * Declares ImagetoolROIFile, an ROIFile subclass holding a public list of VOI entries and two
 * public float zoom values.
 */
using System.Collections.Generic;

namespace ValleVik.ROI
{
    public class ImagetoolROIFile : ROIFile
    {
        public List<VOI> rois;
        public float zoom,recon_zoom;
    }
}
