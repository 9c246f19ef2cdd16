using System;

namespace ValleVik.ROI
{
  #region Mexel data structure

  /// <summary>
  /// Mexel is the smallest element in triangle mesh. It contains couple of additional fields that are used in combining process.
  /// Mexel stores the coordinates of the mexel, array of neighbours and faces.
  /// Size of arrays is TriMeshVOI.Mexel_N and is specified when creating new TriMesh.
  /// </summary>
  public class Mexel
  {
    #region Included fields
    /// <summary>
    /// Flag that is used in all kinds of operations. This field is used when
    /// combining two TriMeshes to determine if mexel is on the surface and
    /// needs to be removed.
    /// </summary>
    public byte flag;
    /// <summary>
    /// Coordinate of the mexel in 3D.
    /// </summary>
    public Point p = new Point();
    /// <summary>
    /// Indices to triface array specifing the neighbor to this mexel.
    /// </summary>
    public int[] triface = new int[TriMeshVOI.Mexel_N];

    /// <summary>
    /// Indices to Mexel array specifing the neighbor of this mexel.
    /// </summary>
    public int[] Ng = new int[TriMeshVOI.Mexel_N];
    #endregion

    #region Constructors
    /// <summary>
    /// Default constructor.
    /// </summary>
    public Mexel()
    {
      // -1 marks an empty slot. The face and neighbour searches treat it as the end of the filled
      // part.
      for (int i = 0; i < TriMeshVOI.Mexel_N; i++)
      {
        Ng[i] = -1;
        triface[i] = -1;
      }
    }

    /// <summary>
    /// Creates new mexel using given Point as initial position.
    /// </summary>
    /// <param name="p">Position of the mexel.</param>
    public Mexel(Point p)
    {
      // The coordinates are copied one by one, so the mexel keeps no reference to the caller's
      // Point.
      this.p.x = p.x;
      this.p.y = p.y;
      this.p.z = p.z;
      for (int i = 0; i < TriMeshVOI.Mexel_N; i++)
      {
        Ng[i] = -1;
        triface[i] = -1;
      }
      flag = 0;
    }
    #endregion

    #region Functions for face and neighbour manipulation
    /// <summary>
    /// True if this Mexel contains Face j.
    /// </summary>
    /// <param name="j"></param>
    /// <returns></returns>
    public bool HasFace(int j)
    {
      for (int i = 0; i < triface.Length; i++)
      {
        // Faces are kept packed at the front, so the first -1 ends the search.
        if (triface[i] == -1) break;
        if (triface[i] == j) return true;
      }
      return false;
    }

    /// <summary>
    /// Restunrs the  face index.
    /// </summary>
    /// <param name="j"></param>
    /// <returns></returns>
    public int GetFace(int j)
    {
      // Throws for an empty slot. An index outside 0..Mexel_N-1 throws IndexOutOfRangeException
      // from the array.
      if (triface[j] == -1) throw new TriMeshException("Face index does not exist.");
      return triface[j];
    }
    /// <summary>
    /// True if index i in triface list is filled. That is face exists.
    /// </summary>
    /// <param name="j"></param>
    /// <returns></returns>
    public bool FaceExists(int j)
    {
      return triface[j] == -1 ? false : true;
    }
    /// <summary>
    /// Sets the face index into index i in triface list,
    /// </summary>
    /// <param name="j">Index in triface list.</param>
    /// <param name="value">Value of face index to be put into index j.</param>
    public void SetFace(int j, int value)
    {
      // Rejects a face that is already somewhere in the list. Writing into slot j can still
      // overwrite a different face, or leave a gap before j.
      if (HasFace(value)) throw new TriMeshException("Face already exists.");
      triface[j] = value;
    }
    /// <summary>
    /// Adds face into this mexel.
    /// </summary>
    /// <param name="j">Index of the face.</param>
    public void AddFace(int j)
    {
      // Appends to the first empty slot. A duplicate is found only if it sits before that slot,
      // which holds while the list stays packed.
      for (int i = 0; i < triface.Length; i++)
      {
        if (triface[i] == -1)
        {
          triface[i] = j;
          return;
        }
        if (triface[i] == j)
        {
          throw new TriMeshException("Face already exists.");
        }
      }
      throw new TriMeshException("No space for new face. Constant Mexel.Mexel_N is too small.");
    }

    /// <summary>
    /// Removes face from mexel.
    /// </summary>
    /// <param name="j"></param>
    /// <returns></returns>
    public bool RemoveFace(int j)
    {
      for (int i = 0; i < triface.Length; i++)
      {
        if (triface[i] == j)
        {
          // Shifts the later entries left by one and puts -1 at the end, which keeps the list
          // packed. Only the first match is removed.
          for (; i < triface.Length - 1; i++)
          {
            triface[i] = triface[i + 1];
          }
          triface[triface.Length - 1] = -1;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Removes neighbour from mexel.
    /// </summary>
    /// <param name="j"></param>
    /// <returns></returns>
    public bool RemoveNg(int j)
    {
      for (int i = 0; i < Ng.Length; i++)
      {
        if (Ng[i] == j)
        {
          // The same packing shift as RemoveFace, applied to the neighbour list.
          for (; i < Ng.Length - 1; i++)
          {
            Ng[i] = Ng[i + 1];
          }
          Ng[Ng.Length - 1] = -1;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Adds neighbour to mexel. Only space for one neighbour is added at one time is added.
    /// If all mexels are occupied. false is returned.
    /// </summary>
    /// <param name="j"></param>
    /// <returns>True if there were space for new neighbour.</returns>
    public bool AddNg(int j)
    {
      // No duplicate check here: the same neighbour can be added twice, and a full list returns
      // false instead of throwing.
      for (int i = 0; i < Ng.Length; i++)
      {
        if (Ng[i] == -1)
        {
          Ng[i] = j;
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Gets the Ng mexel index j. If j is not in arrary Ng exception is occures.
    /// </summary>
    /// <param name="j"></param>
    /// <returns>index of saved neighbour.</returns>
    public int GetNg(int j)
    {
      for (int i = 0; i < Ng.Length; i++)
      {
        // Returns the slot where the neighbour is stored, not the neighbour index itself.
        if (Ng[i] == j) return i;
      }
      throw new TriMeshException("Index " + j + " is not neighbour of this mexel.");
    }
    /// <summary>
    /// True if index is in neighbourhood.
    /// </summary>
    /// <param name="j"></param>
    /// <returns></returns>
    public bool HasNg(int j)
    {
      for (int i = 0; i < Ng.Length; i++)
      {
        if (Ng[i] == j) return true;
      }
      return false;
    }
    #endregion

    #region Specific functions
    /// <summary>
    /// Returns the neighbours and the position of the mexel as string.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // Lists every slot including -1 entries, for example "Mexel[3,7,-1,...]" followed by the
      // point's own text.
      string str = "Mexel[" + Ng[0];
      for (int i = 1; i < TriMeshVOI.Mexel_N; i++)
        str += "," + Ng[i];
      str += "]";
      return str + p;
    } 
    #endregion
  }
  #endregion
}
