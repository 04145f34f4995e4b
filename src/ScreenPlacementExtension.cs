using UnityEngine;

/// <summary>
/// Extension methods that move a GameObject or Transform to a screen anchor, optionally pushed
/// inward by a pixel offset, for orthographic cameras.
/// </summary>
public static class ScreenPlacementExtension{

    //*************** Summerisation *************
    //
    // A set of static methods to place objects on the screen
    // All methods work with orthographic cameras (they assume ortho camera)

    //****************************
    ////////// GAMEOBJECT //////////
    //****************************

    #region public static methods


    /// <summary>
    /// 
    /// Place the gameObject on the screen's positions
    /// 
    /// Counting on the main camera.
    /// Uses the z value of the gameobject as the z world transform - and is by that effected by the players z value (using z positions as depth).
    /// 
    /// </summary>
    public static void ScreenPlacement(this GameObject target, ScreenPosition position) {
        // Requires a camera tagged MainCamera, since Camera.main is used.
        DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
    }

    /// <summary>
    /// 
    /// Place the gameObject on the screen's positions
    /// Counting on the given camera.
    ///		
    /// Uses the z value of the gameobject as the z world transform - and is by that effected by the players z value (using z positions as depth).
    /// 
    /// </summary>
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera) {
        DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
    }

    /// <summary>
    /// 
    /// Place the gameObject on the screen's positions added by the given pixels 
    /// Counting on the main camera.
    /// 
    /// Uses the z value of the gameobject as the z world transform - and is by that effected by the players z value (using z positions as depth).
    /// 
    /// </summary>
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge) {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
    }

    /// <summary>
    /// 
    /// Place the gameObject on the screen's positions added by the given pixels 
    /// Counting on the given camera.
    /// 
    /// Uses the z value of the gameobject as the z world transform - and is by that effected by the players z value (using z positions as depth).
    /// 
    /// </summary>
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
    }



    #endregion


    //****************************
    ////////// TRANSFORM //////////
    //****************************

    #region public static methods


    /// <summary>
    /// 
    /// Place the transform on the screen's positions
    /// 
    /// Counting on the main camera.
    /// Uses the z value of the transform as the z world transform - and is by that effected by the players z value (using z positions as depth).
    /// 
    /// </summary>
    public static void ScreenPlacement(this Transform target, ScreenPosition position) {
        DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
    }

    /// <summary>
    /// 
    /// Place the transform on the screen's positions
    /// Counting on the given camera.
    ///		
    /// Uses the z value of the transform as the z world transform - and is by that effected by the players z value (using z positions as depth).
    /// 
    /// </summary>
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera) {
        DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
    }

    /// <summary>
    /// 
    /// Place the transform on the screen's positions added by the given pixels 
    /// Counting on the main camera.
    /// 
    /// Uses the z value of the transform as the z world transform - and is by that effected by the players z value (using z positions as depth).
    /// 
    /// </summary>
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge) {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
    }

    /// <summary>
    /// 
    /// Place the transform on the screen's positions added by the given pixels 
    /// Counting on the given camera.
    /// 
    /// Uses the z value of the transform as the z world transform - and is by that effected by the players z value (using z positions as depth).
    /// 
    /// </summary>
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
    }



    #endregion

    //*********************
    ////////// DO //////////
    //*********************

    #region Private methods


    // put together for code reusing
    private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
        // If position matches no case, parentPos stays zero and the target moves to the world
        // origin. The z below is the target's distance in front of the camera: camera at z -10 and
        // target at z 0 give 10, so the target keeps its own depth.
        Vector3 parentPos = Vector3.zero;


        //// account for the cameras z position when calculating z of the gameobject ////
        float z = -renderingCamera.transform.position.z + target.position.z;


        // pixelsFromEdge moves inward from each edge. On left anchors x moves right, on right
        // anchors it moves left, and on middle anchors it adds to the right. On top and middle
        // anchors y moves down, and on bottom anchors it moves up.
        switch (position) {
            case ScreenPosition.UpperLeft: // up left

                parentPos = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, (Screen.height - pixelsFromEdge.y), z));
                break;

            case ScreenPosition.UpperMiddle: // up middle



                // Screen.width / 2 is integer division, so a width of 1081 gives a centre of 540.
                parentPos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, (Screen.height - pixelsFromEdge.y), z));
                break;

            case ScreenPosition.UpperRight: // up right

                // Measured from the right edge: width 1920 with x 50 gives screen x 1870.
                parentPos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, (Screen.height - pixelsFromEdge.y), z));
                break;

            case ScreenPosition.Left: // middle left

                parentPos = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, z));
                break;


            case ScreenPosition.Middle: // middle middle

                parentPos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, z));
                break;


            case ScreenPosition.Right: // middle right

                parentPos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, z));
                break;


            case ScreenPosition.LowerLeft: // bottom left

                // Screen coordinates start at the bottom left, so lower anchors use the offsets
                // directly.
                parentPos = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, z));
                break;

            case ScreenPosition.LowerMiddle: // bottom middle

                parentPos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, pixelsFromEdge.y, z));
                break;


            case ScreenPosition.LowerRight: // bottom right

                parentPos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, z));

                break;



        }
        // Sets the world position, so a parented object lands on the screen point whatever its
        // parent's transform.
        target.transform.position = parentPos;


    }

    #endregion
}
