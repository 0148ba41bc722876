/*
 * Letterboxes or pillarboxes the scene camera so that the visible area's aspect ratio falls
 * between about 1.499 and 1.78. It runs once in Awake, and again on any frame after ReChange is
 * set to true. The rect is only rewritten when the screen ratio is outside that range.
 */
using UnityEngine;

public class AutoSizeCtrl : MonoBehaviour {
    /// <summary>
    /// Setting this to true makes the next Update recompute the viewport once. Update then clears
    /// the flag.
    /// </summary>
    public bool ReChange = false;
    /// <summary>
    /// This is the factor applied on each shrink step. It must be strictly between 0 and 1, or the
    /// loops in ChangeScreen can never reach the target ratio.
    /// </summary>
    public float ChangeRote = 0.9f;

    void Awake()
    {
        ChangeScreen();
    }
    // Update is called once per frame
    void Update ()
    {
	    if(ReChange)
        {
            ChangeScreen();
            ReChange = false;
        }
	}
    void ChangeScreen()
    {
        Camera camera = GameObject.Find("Camera").camera;
        float height = Screen.height;
        float width = Screen.width;
        float y = 1.0f;
        float x = 1.0f;
        if (camera != null)
        {
            float aspectRatio = (float)Screen.width / (float)Screen.height;
            //最小屏幕的分辨率
            if (aspectRatio < 1.499)
            {
                // Height is multiplied by ChangeRote until width/height reaches 1.499. For
                // example, a 1024x768 screen (ratio 1.333) goes to 691.2 (ratio 1.481) and then to
                // 622.08 (ratio 1.646), which gives y = 0.81 and a rect of (0, 0.095, 1, 0.81),
                // centred vertically.
                while (true)
                {
                    if (aspectRatio < 1.499f)
                    {
                        height *= ChangeRote;
                        aspectRatio = (float)Screen.width / height;
                        y *= ChangeRote;
                    }
                    else
                        break;
                }
                camera.rect = new Rect(0, (1 - y) / 2, 1, y);
            }
            else if (aspectRatio > 1.78)
            {
                // This is the wide-screen mirror of the loop above. For example, 2436x1125 (ratio
                // 2.165) shrinks width twice to a ratio of 1.754, which gives x = 0.81 and a rect
                // centred horizontally.
                while (true)
                {
                    if (aspectRatio > 1.78)
                    {
                        width *= ChangeRote;
                        aspectRatio = width / (float)Screen.height;
                        x *= ChangeRote;
                    }
                    else
                        break;
                }
                camera.rect = new Rect((1 - x) / 2, 0, x, 1);
            }
        }
    }
}
