/*
 * Defines a closed set of three boundary states, each pairing a name with a material loaded
 * through Resources.Load from the Materials folder when the static fields initialize. The private
 * constructor keeps the set fixed, and Values returns the same shared array on each call, so
 * writes to it reach all callers.
 */
using UnityEngine;

public class BoundaryState
{
    #region Const fields & properties

    private const string PATH_MATERIALS = "Materials/";

    #endregion

    #region Public Fields
    
    public readonly Material MATERIAL;
    public readonly string name;

    #endregion

    #region Static fields
    
    public static readonly BoundaryState ACTIVE  = new BoundaryState("Boundary_Active");
    public static readonly BoundaryState NEXT_1 = new BoundaryState("Boundary_Next_1");
    public static readonly BoundaryState NEXT_2 = new BoundaryState("Boundary_Next_2");
    

    private static BoundaryState[] values = new[] { ACTIVE, NEXT_1, NEXT_2 };
    public static BoundaryState[] Values { get { return values; } }

    #endregion

    #region Constructor
    
    private BoundaryState(string materialName)
    {
        MATERIAL = Resources.Load<Material>(PATH_MATERIALS + materialName);
        name = materialName;
    }

    #endregion
    
}
