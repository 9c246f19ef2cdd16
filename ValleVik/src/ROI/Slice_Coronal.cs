using System;

using ValleVik.Image;

namespace ValleVik.ROI
{
  #region Coronal slice description
  /// <summary>
  /// Describes on coronal slice (y plane).
  /// </summary>
  public class Slice_Coronal : Slice
  {
    #region Constructors
    /// <summary>
    /// Creates couronal slice.
    /// </summary>
    /// <param name="depeth">Depth of the plane (=y plane).</param>
    /// <param name="matWidth"></param>
    /// <param name="matHeight"></param>
    /// <param name="matDepeth"></param>
    public Slice_Coronal(int depeth, int matWidth, int matHeight, int matDepeth)
    {
      // The coronal plane lies across the matrix x and z axes, so its 2D height is the matrix
      // depth and its stack count is the matrix height.
      init(matWidth, matHeight, matDepeth);
      width = matWidth;
      height = matDepeth;
      maxDepeth = matHeight;
      origox = 0;
      origoy = 0;
      x = 0;
      // For a coronal slice the stored depth is the y coordinate, and the normal points along +y.
      y = depeth;
      z = 0;
      normalx = 0;
      normaly = 1;
      normalz = 0;
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Convert from 3D depeth to 2D depeth and other way.
    /// </summary>
    public override int Depeth2D
    {
      get
      {
        // The 2D depth maps straight to 3D y, so setting it moves the slice plane.
        return y;
      }
      set
      {
        y = value;
      }
    }

    /// <summary>
    /// Convert from (x,z) coordinates to 2D (x,y) coordinates.
    /// </summary>
    public override int X2D
    {
      get
      {
        // 2D x is the same as 3D x in this plane.
        return x;
      }
      set
      {
        x = value;
      }
    }

    /// <summary>
    /// Convert from (x,z) coordinates to 2D (x,y) coordinates.
    /// </summary>
    public override int Y2D
    {
      get
      {
        // 2D y is taken from 3D z, because the plane is x–z.
        return z;
      }
      set
      {
        z = value;
      }
    }

    /// <summary>
    /// Checks dimensions.
    /// </summary>
    /// <param name="mat_width"></param>
    /// <param name="mat_height"></param>
    /// <param name="mat_depeth"></param>
    /// <returns></returns>
    public override bool CheckDimensions(int mat_width, int mat_height, int mat_depeth)
    {
      // Only the in-plane sizes are compared. The matrix height is the stacking axis here, so it
      // is not checked.
      if (width != mat_width)
        return false;
      if (height != mat_depeth)
        return false;
      return true;
    }
    #endregion
  }
  #endregion
}
