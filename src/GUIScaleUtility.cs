/*
 * Maps a fixed reference canvas onto the real screen for immediate-mode GUI. Update compares the
 * screen with its last seen size and fullscreen state. On a change it picks the nearer supported
 * aspect, sets WIDTH and HEIGHT to that aspect's reference size and rebuilds the scale matrix.
 * Every call assigns that matrix to GUI.matrix. The percentage helpers lay out in reference units,
 * and the pointer helpers convert screen positions back into them, so Update must run first.
 */
using UnityEngine;

public static class GUIScaleUtility {
    public static float WIDTH = 2048.0f;
    public static float HEIGHT = 1536.0f;
    /// <summary>
    /// These are computed once from the starting 2048 by 1536; UpdateSize later changes WIDTH and
    /// HEIGHT but not these.
    /// </summary>
    public static float INV_WIDTH = 1.0f / WIDTH;
    public static float INV_HEIGHT = 1.0f / HEIGHT;

    private const float inv_100 = 0.01f;

    public static SupportedAspect Aspect { get; private set; }
    public static Vector2 ScaleFactor { get { return scaleFactor; } }
    public static bool ScreenChanged { get { return screenChanged; } }

    private static bool screenChanged;
    private static float lastWidth;
    private static float lastHeight;
    private static bool lastFullscreenStatus;
    private static Vector2 scaleFactor;
    private static Matrix4x4 scaleMatrix;
    private static int lastFrame;

    public static void Update() {
        if (lastWidth != Screen.width || lastHeight != Screen.height || lastFullscreenStatus != Screen.fullScreen) {
            screenChanged = true;

            lastWidth = Screen.width;
            lastHeight = Screen.height;
            lastFullscreenStatus = Screen.fullScreen;

            UpdateAspect();
            UpdateSize();
            UpdateGUIMatrix();
        }

        else if (lastFrame != Time.frameCount) {
            // Cleared only once a new frame starts, so every Update call in the frame that saw the
            // change still reports true.
            screenChanged = false;
        }

        GUI.matrix = scaleMatrix;
        lastFrame = Time.frameCount;
    }

    private static void UpdateGUIMatrix() {
        Vector3 scale = new Vector3();
        scale.x = scaleFactor.x;
        scale.y = scaleFactor.y;
        scale.z = 1;
        scaleMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
    }

    private static void UpdateAspect() {
        float aspect = (float)Screen.width / (float)Screen.height;
        // The nearer of 4:3 (1.333) and 16:10 (1.6) wins: 1920 by 1080 is 1.778, off by 0.444 and
        // 0.178, so it counts as 16:10. The index is cast to SupportedAspect, so this order must
        // follow that enum.
        var aspects = new[] {
            4f / 3f,
            16f / 10f
        };

        int bestAspectID = -1;

        float smallestDelta = float.PositiveInfinity;

        for (int i = 0; i < aspects.Length; i++) {
            float deltaAspect = Mathf.Abs(aspects[i] - aspect);
            if (deltaAspect < smallestDelta) {
                bestAspectID = i;
                smallestDelta = deltaAspect;
            }
        }

        Aspect = (SupportedAspect)bestAspectID;
    }

    private static void UpdateSize() {
        Vector2 defaultSize;
        switch (Aspect) {
            case SupportedAspect.A4x3:
                defaultSize = new Vector2(4, 3);
                WIDTH = 1600;
                HEIGHT = 1200;
                break;
            case SupportedAspect.A16x10:
                defaultSize = new Vector2(16, 10);
                WIDTH = 1920;
                HEIGHT = 1200;
                break;
            default:
                // Unsupported aspect ratio
                return;
        }

        // HEIGHT times the aspect equals WIDTH in both cases, so this is Screen.width / WIDTH, and
        // the next line is Screen.height / HEIGHT. A 1280 by 800 screen gives 0.667 on both axes.
        float scaleW = Screen.width / (HEIGHT * (defaultSize.x / defaultSize.y));
        float scaleH = Screen.height / (WIDTH * (defaultSize.y / defaultSize.x));

        scaleFactor.x = scaleW;
        scaleFactor.y = scaleH;
    }

    public static Vector2 GetVectorFromPercentage(Vector2 percentage) {
        return new Vector2(percentage.x * inv_100 * WIDTH, percentage.y * inv_100 * HEIGHT);
    }

    public static Rect GetRectFromPercentage(float leftPercentage, float topPercentage, Vector2 sizePercentage) {
        return new Rect {
            x = leftPercentage * inv_100 * WIDTH,
            y = topPercentage * inv_100 * HEIGHT,
            width = sizePercentage.x * inv_100 * WIDTH,
            height = sizePercentage.y * inv_100 * HEIGHT
        };
    }

    public static Rect GetRectFromPercentage(float leftPercentage, float topPercentage, float widthPercentage, float heightPercentage) {
        return new Rect {
            x = leftPercentage * inv_100 * WIDTH,
            y = topPercentage * inv_100 * HEIGHT,
            width = widthPercentage * inv_100 * WIDTH,
            height = heightPercentage * inv_100 * HEIGHT
        };
    }

    public static Rect GetRectFromPercentage(Rect rectPercentage) {
        return GetRectFromPercentage(rectPercentage.xMin, rectPercentage.yMin, rectPercentage.width, rectPercentage.height);
    }

    public static Rect GetRectFromCenterPercentage(float centerXPercentage, float centerYPercentage, float widthPercentage, float heightPercentage) {
        // Centre minus half the size: centre 50 with width 20 puts the left edge at 40 percent.
        return GetRectFromPercentage(centerXPercentage - widthPercentage / 2.0f, centerYPercentage - heightPercentage / 2.0f, widthPercentage, heightPercentage);
    }

    public static Rect GetRectFromCenterPercentage(Rect centerRectPercentage) {
        // The Rect's xMin and yMin are read as the centre, not the corner.
        return GetRectFromCenterPercentage(centerRectPercentage.xMin, centerRectPercentage.yMin, centerRectPercentage.width, centerRectPercentage.height);
    }

    public static Vector2 GetMousePosition() {
        Vector2 mousePosition = Input.mousePosition;
        // Input counts y from the bottom while GUI counts from the top, so y is flipped against
        // Screen.height before dividing by the scale.
        return new Vector2(mousePosition.x / scaleFactor.x, (Screen.height - mousePosition.y) / scaleFactor.y);
    }

    public static Vector2 GetTouchPosition() {
        Vector2 touchPosition = Vector2.zero;
        // With no touch, the zero position is converted like any other and maps to the bottom-left
        // corner.
        if (Input.touchCount > 0) {
            touchPosition = Input.GetTouch(0).position;
        }
        return new Vector2(touchPosition.x / scaleFactor.x, (Screen.height - touchPosition.y) / scaleFactor.y);
    }

    public static Vector2 GetMousePercent() {
        Vector2 mousePos = GetMousePosition();
        return new Vector2((mousePos.x * 100f / WIDTH), (mousePos.y * 100f / HEIGHT));
    }
}
