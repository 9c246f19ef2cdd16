/*
 * Declares RectangularROI, a VOI subclass sized by public double width and height, exposing area,
 * mask and name methods plus two voxel-count overloads, one with an Image argument and one
 * without.
 */
using System;

namespace ValleVik.ROI
{
    public class RectangularROI : VOI
    {
        /// <summary>
        /// Width and height are doubles, while CircularROI keeps its radius as a float.
        /// </summary>
        public double width;
        public double height;

        public double getArea()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void maskVOI(ValleVik.Image.Image image)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int getNoVoxels()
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
