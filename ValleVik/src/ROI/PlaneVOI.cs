/*
 * Declares PlaneVOI, a VOI subclass built from a public list of TraceROI entries and a public name
 * string, with masking, voxel-count and name methods.
 */
using System;
using System.Collections.Generic;
using ValleVik.Image;

namespace ValleVik.ROI
{
    public class PlaneVOI : VOI
    {
        public List<TraceROI> rois;
        public String name;

        /// <summary>
        /// Image.Image names the Image class inside the ValleVik.Image namespace, because the
        /// namespace and the class share a name.
        /// </summary>
        public void maskVOI(Image.Image reference)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int getNoVoxels()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Overloads the parameterless getNoVoxels with a variant that takes an Image.
        /// </summary>
        public int getNoVoxels(Image.Image image)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string getName()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
