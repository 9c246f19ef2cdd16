/*
 * Declares CircularROI, a VOI subclass that stores its size as a public float radius and exposes
 * area, mask, voxel-count and name methods, with the mask and count methods taking an Image.
 */
using System;

namespace ValleVik.ROI
{
    public class CircularROI : VOI
    {
        public float radius;

        public double getArea()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void maskVOI(ValleVik.Image.Image reference)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int getNoVoxels(ValleVik.Image.Image image)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string getName()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
