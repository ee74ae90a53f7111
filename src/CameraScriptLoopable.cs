/*
 * Makes the camera wrap horizontally so the level loops. Awake clones the base camera into the
 * split-view cameras, the seam-filling cameras, a background camera and an image-effect camera,
 * and gives each its own layers, depth and clip planes. The xPosition setter wraps the position
 * into the loop range and, when the view crosses a level edge, splits the screen between a camera
 * on the near side and one on the far side. loopedPos grows without wrapping as the camera moves,
 * so the background and parallax keep scrolling smoothly over the seam. LoopPos and MousePos map
 * positions through the same wrap.
 */
using UnityEngine;
using static Extentions;

[RequireComponent(typeof(OrthoSize))]
public class CameraScriptLoopable : CameraScript
{
    [HideInInspector]
    public Camera normalCam;
    [HideInInspector]
    public Camera otherSideCam;

    [HideInInspector]
    public Camera normalSideDrawCompletion;
    [HideInInspector]
    public Camera otherSideDrawCompletion;

    [HideInInspector]
    public Camera bgDrawingCamera;

    [HideInInspector]
    public Camera baseCamera;
    [HideInInspector]
    public Camera imageEffectCamera;

    [HideInInspector]
    public Rect normalCamRect;
    [HideInInspector]
    public Rect otherCamRect;

    /// <summary>
    /// Unwrapped camera x: movement deltas are added here and never wrapped, unlike xPosition.
    /// </summary>
    public static float loopedPos;

    public static bool loopable
    {
        get
        {
            // True only when the active CameraScript is this loopable subclass.
            return CameraScript.instance as CameraScriptLoopable && CameraScript.instance != null;
        }
    }


    public override float xPosition
    {
        get
        {
            return base.xPosition;
        }
        set
        {
            var widthOfCameraBounds = width;

            // Wraps into [minXPosition, minXPosition + width): with minXPosition 0 and width 100,
            // a value of 105 becomes 5 and -3 becomes 97.
            var calcXPos = Mathf.Repeat(value - minXPosition, widthOfCameraBounds);

            value = calcXPos + minXPosition;

            _position.x = value;

            transform.SetX( value );

            Bound1D camBounds = cameraBound;
            Bound1D levBounds = levelBound;


            Bound1D otherWall;

            Rect wholeRect = new Rect(0, 0, 1, 1);
            bool flip = false;
            // The background camera follows the unwrapped loopedPos, not the wrapped value.
            bgDrawingCamera.transform.SetX(loopedPos);
            // A view spilling past the left edge leaves flip false, past the right edge sets it
            // true; otherwise the view lies inside the level and only normalCam draws, full
            // screen.
            if (camBounds.min < minXPosition)
            {
                otherWall = new Bound1D(maxXPosition - (minXPosition - camBounds.min), maxXPosition);
            }
            else if (camBounds.max > maxXPosition)
            {
                otherWall = new Bound1D(maxXPosition - (minXPosition - camBounds.min), maxXPosition);
                flip = true;
            }
            else
            {
                normalCamRect = wholeRect;
                otherWall = new Bound1D(999999, 999999);

                normalCam.rect = wholeRect;
                otherSideCam.enabled = false;
				normalSideDrawCompletion.enabled = false;
				otherSideDrawCompletion.enabled = false;
				normalCam.transform.SetX( camBounds.center );
                return;
            }
            otherSideCam.enabled = true;
            normalSideDrawCompletion.enabled = true;
            otherSideDrawCompletion.enabled = true;

            // The part of the view inside the level, converted to 0..1 of the view width, becomes
            // normalCam's viewport; the far-side camera fills the remainder.
            Bound1D intersecion = camBounds.Intersection(levBounds);

            Bound1D normalisedIntersecion = camBounds.NormalisedIntersection(intersecion);

            normalCamRect = wholeRect;
            normalCamRect.xMax = normalisedIntersecion.max;
            normalCamRect.xMin = normalisedIntersecion.min;

            otherCamRect = normalCamRect;
            otherCamRect.width = 1 - normalCamRect.width;
            
            float newOtherSideCamPos, extentWidthAppliedComp;
            if (flip)
            {
                otherCamRect.x = normalCamRect.xMax;

                extentWidthAppliedComp = otherCamRect.width * camBounds.width / 2;

                newOtherSideCamPos = minXPosition + extentWidthAppliedComp;

                normalSideDrawCompletion.transform.SetX( maxXPosition + extentWidthAppliedComp );
                otherSideDrawCompletion.transform.SetX(minXPosition - intersecion.width / 2);
            }
            else
            {
                // Spilling left: the missing strip is at the screen's left and shows the end of
                // the level. With a view 20 wide and min 5 units before minXPosition, the
                // intersection covers 15 units and normalCamRect runs 0.25 to 1.
                // extentWidthAppliedComp is 0.25 * 20 / 2 = 2.5, so otherSideCam sits at
                // maxXPosition - 2.5 and sees the last 5 units before the right edge.
                otherCamRect.x = 0;

                extentWidthAppliedComp = otherCamRect.width * camBounds.width / 2;

                newOtherSideCamPos = maxXPosition - extentWidthAppliedComp;

                // The seam-filling cameras draw beyond the edges: each gets the other camera's
                // viewport, placed past the opposite edge of the level.
                normalSideDrawCompletion.transform.SetX(minXPosition - extentWidthAppliedComp);
                otherSideDrawCompletion.transform.SetX(maxXPosition + intersecion.width / 2);
            }

            normalCam.rect = normalCamRect;
            otherSideCam.rect = otherCamRect;

            normalSideDrawCompletion.rect = otherCamRect;
            otherSideDrawCompletion.rect = normalCamRect;


            // With a narrowed viewport the orthographic camera shows only the intersection's
            // width, so centring it on the intersection lines it up with the edge.
            normalCam.transform.SetX(intersecion.center);
            otherSideCam.transform.SetX(newOtherSideCamPos);
        }
    }

    /// <summary>
    /// Wraps pos into the loop range only when it lies outside [minXPosition, minXPosition + width]
    /// and reports whether it changed; both ends count as inside.
    /// </summary>
    public static bool LoopPos(ref float pos)
    {
        var camLoop = pos - CameraScript.instance.minXPosition;
        var width = CameraScript.width;

        if (camLoop < 0 || camLoop > width)
        {
            var calcXPos = Mathf.Repeat(pos - CameraScript.instance.minXPosition, width);
            pos = calcXPos + CameraScript.instance.minXPosition;

            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the copy of pos just past the nearer seam. With minXPosition 0, maxXPosition 100 and
    /// width 100, pos 10 gives 110 and pos 80 gives -20.
    /// </summary>
    public static float LoopPos(float pos)
    {
        LoopPos(ref pos);
        var xpos = pos - CameraScript.instance.minXPosition;
        var width = CameraScript.width;

        if (xpos < width / 2)
        {
            return CameraScript.instance.maxXPosition + xpos;
        }
        else
        {
            return CameraScript.instance.minXPosition - (width - xpos);
        }
    }

    public override void Awake()
    {
        // The base camera is the template for every clone and later the source of orthographic
        // size.
        baseCamera = GetComponentInChildren<Camera>();

        Shader shader = Shader.Find("CameraEffect/LoopCameraEffect");

        // Clones are made under this object, not the base camera, so they survive the base
        // camera's children being destroyed below.
        normalCam = Instantiate(baseCamera.gameObject, transform).GetComponent<Camera>();
        otherSideCam = Instantiate(baseCamera.gameObject, transform).GetComponent<Camera>();

        normalSideDrawCompletion = Instantiate(baseCamera.gameObject, transform).GetComponent<Camera>();
        otherSideDrawCompletion = Instantiate(baseCamera.gameObject, transform).GetComponent<Camera>();

        bgDrawingCamera = Instantiate(baseCamera.gameObject, transform).GetComponent<Camera>();

        imageEffectCamera = Instantiate(baseCamera.gameObject, transform).GetComponent<Camera>();

        baseCamera.transform.DestroyAllChildrenImmideate();

        // All clones but imageEffectCamera become zero-offset children of the base camera, so they
        // follow its movement.
        normalCam.transform.SetParent(baseCamera.transform);
        otherSideCam.transform.SetParent(baseCamera.transform);
        

        normalSideDrawCompletion.transform.SetParent(baseCamera.transform);
        otherSideDrawCompletion.transform.SetParent(baseCamera.transform);

        bgDrawingCamera.transform.SetParent(baseCamera.transform);

        normalCam.transform.localPosition = Vector3.zero;
        otherSideCam.transform.localPosition = Vector3.zero;

        normalSideDrawCompletion.transform.localPosition = Vector3.zero;
        otherSideDrawCompletion.transform.localPosition = Vector3.zero;

        bgDrawingCamera.transform.localPosition = Vector3.zero;

        otherSideCam.depth = otherSideCam.depth;

        normalCam.depth = normalCam.depth;


        // The seam-filling cameras render just after the split cameras and the background camera
        // just before them. imageEffectCamera, at +0.011, comes after every other camera.
        normalSideDrawCompletion.depth += 0.01f;
        otherSideDrawCompletion.depth += 0.01f;

        bgDrawingCamera.depth -= 0.01f;


        imageEffectCamera.depth += 0.011f;


        // Seam fillers draw neither player nor background layers; split cameras draw everything
        // but background; the background camera draws only background layers.
        int noBGnorPlayerCullingMask = GameMath.SubtractFromBits(normalSideDrawCompletion.cullingMask, Layers.player.BIT, Layers.allBackground.BIT);

        int normalCullingMask = GameMath.SubtractFromBits(normalCam.cullingMask, Layers.allBackground.BIT);
        int bgCamCullingMask = Layers.allBackground.BIT;

        

        normalCam.cullingMask = normalCullingMask;
        otherSideCam.cullingMask = normalCullingMask;

        normalSideDrawCompletion.cullingMask = noBGnorPlayerCullingMask;
        otherSideDrawCompletion.cullingMask = noBGnorPlayerCullingMask;

        bgDrawingCamera.cullingMask = bgCamCullingMask;



        // With an empty mask imageEffectCamera draws no objects and only takes part through its
        // depth order.
        imageEffectCamera.cullingMask = 0;

        // Clearing only depth lets each camera draw over what the lower-depth cameras drew.
        normalCam.clearFlags = CameraClearFlags.Depth;
        otherSideCam.clearFlags = CameraClearFlags.Depth;

        normalSideDrawCompletion.clearFlags = otherSideDrawCompletion.clearFlags = CameraClearFlags.Depth;

        imageEffectCamera.clearFlags = CameraClearFlags.Depth;

        // The split cameras' far plane and the background camera's near plane sit at the same
        // parallax depth, so the scene is divided between them at that depth.
        var backgroundParalaxDistance = Paralax.ZPosAtParalaxMulti(0.01f);

        normalCam.farClipPlane = backgroundParalaxDistance - normalCam.transform.position.z;
        otherSideCam.farClipPlane = backgroundParalaxDistance - otherSideCam.transform.position.z;

        // Seam fillers see only 5 units past z = 0, which keeps them to near-ground objects.
        normalSideDrawCompletion.farClipPlane = -normalSideDrawCompletion.transform.position.z + 5;
        otherSideDrawCompletion.farClipPlane = -otherSideDrawCompletion.transform.position.z + 5;

        bgDrawingCamera.nearClipPlane = backgroundParalaxDistance - bgDrawingCamera.transform.position.z;


        // ScreenShake is removed from the children, so any shake reaches them only through the
        // base camera they are parented to.
        DestroyImmediate(normalCam.GetComponent<ScreenShake>());
        DestroyImmediate(otherSideCam.GetComponent<ScreenShake>());

        DestroyImmediate(normalSideDrawCompletion.GetComponent<ScreenShake>());
        DestroyImmediate(otherSideDrawCompletion.GetComponent<ScreenShake>());

        DestroyImmediate(bgDrawingCamera.GetComponent<ScreenShake>());

        // The disabled base camera no longer renders but still serves as parent and size source.
        baseCamera.enabled = false;

        base.Awake();
    }

    public static void MiniMapClicked()
    {
        if(CameraScript.instance)
        {
            // Resets the unwrapped position to the current wrapped one, dropping any accumulated
            // offset.
            loopedPos = CameraScript.instance.xPosition;
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public override void CreateBorders()
    {
        base.CreateBorders();

        // The border quads become triggers on the cameraSustain layer with a LoopTrigger, so they
        // no longer block movement.
        leftQuad.isTrigger = true;
        rightQuad.isTrigger = true;

        leftQuad.gameObject.AddComponent<LoopTrigger>();
        rightQuad.gameObject.AddComponent<LoopTrigger>();

        leftQuad.gameObject.layer = Layers.cameraSustain.LAYER;
        rightQuad.gameObject.layer = Layers.cameraSustain.LAYER;
    }

    public override void ApplyMovementByDelta(float delta)
    {
        // Deltas go into loopedPos unwrapped, so crossing the seam causes no jump in background
        // scrolling.
        loopedPos += delta;

        base.ApplyMovementByDelta(delta);
    }

    public override void UpdateCamera(bool unscaledTime)
    {
        base.UpdateCamera(unscaledTime);

        // Clones copy the base camera's orthographic size each update; each comparison skips
        // redundant writes.
        if(normalCam.orthographicSize != baseCamera.orthographicSize)
            normalCam.orthographicSize = baseCamera.orthographicSize;

        if (otherSideCam.orthographicSize != baseCamera.orthographicSize)
            otherSideCam.orthographicSize = baseCamera.orthographicSize;

        if(otherSideDrawCompletion.orthographicSize != baseCamera.orthographicSize)
            otherSideDrawCompletion.orthographicSize = baseCamera.orthographicSize;

        if (normalSideDrawCompletion.orthographicSize != baseCamera.orthographicSize)
            normalSideDrawCompletion.orthographicSize = baseCamera.orthographicSize;

        if (bgDrawingCamera.orthographicSize != baseCamera.orthographicSize)
            bgDrawingCamera.orthographicSize = baseCamera.orthographicSize;

        normalCam.transform.SetLocalY(0);
        otherSideCam.transform.SetLocalY(0);
    }

    public override Vector2 MousePos()
    {
        Vector2 pos = Input.mousePosition;

        // Screen pixels are mapped to 0..1 before the shared overload converts them back.
        pos.x = GameMath.Map(pos.x, 0, Screen.width, 0, 1);
        pos.y = GameMath.Map(pos.y, 0, Screen.height, 0, 1);

        return MousePos(pos);
    }

    public override Vector2 MousePos(Vector2 normPos)
    {
        Vector2 normCoord = normPos;
        normCoord.Scale(new Vector2(Screen.width, Screen.height));

        

        float x = GameMath.Map(normCoord.x, 0, Screen.width, 0, 1);




        Camera camUse = normalCam;

        // The ray goes through normalCam if the point's x lies in its viewport at mid-height,
        // otherwise through otherSideCam; with no split, normalCamRect is the whole screen.
        if (!normalCamRect.Contains(new Vector2(x, 0.5f)))
        {
            camUse = otherSideCam;
        }

        Vector2 pos = camUse.ScreenToWorldPoint(normCoord);

        // The world point is wrapped, so a click on the far-side view returns a position inside
        // the loop range.
        var calcXPos = Mathf.Repeat(pos.x - minXPosition, width);
        pos.x = calcXPos + minXPosition;

        return pos;
    }

    public override Vector2 CameraParalaxPosition()
    {
        return new Vector2(loopedPos, transform.position.y);
    }
}
