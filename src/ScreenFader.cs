/*
 * Persistent singleton that fades the screen to a colour, loads a scene and fades back. The static
 * LoadLevel overloads record the target level and start a coroutine that draws a full-screen quad
 * with GL after each frame. The fading flag is set when a fade starts and cleared only after
 * fade-in finishes, and new requests are ignored while it is set.
 */
using System.Collections;
using UnityEngine;

public class ScreenFader : MonoBehaviour
{
    public Shader shader;
    private Material material;

    /// <summary>
    /// Shared by Instance and Awake so only one fader survives across scenes.
    /// </summary>
    private static ScreenFader instance = null;

    private int    levelIndex;
    private string levelName = string.Empty;

    private bool fading;

    /// <summary>
    /// Lazily finds an existing fader or instantiates the Resources prefab at
    /// "Prefabs/ScreenFader", then marks it persistent so the coroutine survives the scene load.
    /// </summary>
    private static ScreenFader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ScreenFader>();

                // Instantiate ScreenFader prefab in the first scene you Fade.
                if (instance == null)
                {
                    GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/ScreenFader"));
                    instance = go.GetComponent<ScreenFader>();
                }

                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    /// <summary>
    /// Reading this creates the fader if none exists yet.
    /// </summary>
    public static bool Fading
    {
        get { return Instance.fading; }
    }

    /// <summary>
    /// The first fader becomes the instance; any later one destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
            Destroy(gameObject);

        // Load shader in prefab.
        material = new Material(shader);
    }

    // Simple 2D rendering using a material's first pass.
    void DrawQuad(Color color, float alpha)
    {
        // Alpha alone controls the quad's opacity, from 0 clear to 1 solid.
        color.a = alpha;
        material.SetPass(0);

        GL.PushMatrix();
        GL.LoadOrtho(); // Maps 2D coordinates to 0..1

        GL.Begin(GL.QUADS);
        GL.Color(color);
        // Four corners covering the whole viewport in the 0..1 orthographic space.
        GL.Vertex3(0, 0, -1);
        GL.Vertex3(0, 1, -1);
        GL.Vertex3(1, 1, -1);
        GL.Vertex3(1, 0, -1);
        GL.End();

        GL.PopMatrix();
    }

    /// <summary>
    /// t rises from 0 to 1 by deltaTime over fadeOutTime each frame, then falls back; a 0.5 s
    /// fade-out at 60 fps takes about 30 frames.
    /// </summary>
    private IEnumerator Fade(float fadeOutTime, float fadeInTime, Color color)
    {
        // Fade out time.
        float t = 0.0f;
        while (t < 1.0f)
        {
            // Waiting for end of frame draws the quad over the already rendered scene.
            yield return new WaitForEndOfFrame();

            // Clamp01 makes t reach exactly 1 to end the loop; a zero fadeOutTime gives infinity,
            // clamped to 1 in one frame.
            t = Mathf.Clamp01(t + Time.deltaTime / fadeOutTime);
            DrawQuad(color, t);
        }
        Messenger.Cleanup();

        // Load scene.
        if (levelName != string.Empty)
            Application.LoadLevel(levelName);
        else
            Application.LoadLevel(levelIndex);
        
        // Fade in time.
        while (t > 0.0f)
        {
            yield return new WaitForEndOfFrame();

            // Same clamp on the way back, so t stops at exactly 0.
            t = Mathf.Clamp01(t - Time.deltaTime / fadeInTime);
            DrawQuad(color, t);
        }

        fading = false;
    }

    // Begin in scene.
    private void StartFade(float fadeOutTime, float fadeInTime, Color color)
    {
        fading = true;
        StartCoroutine(Fade(fadeOutTime, fadeInTime, color));
    }

    // Send a command to the instance.
    // The instance will begin the fade.
    public static void LoadLevel(string levelName, float fadeOutTime, float fadeInTime, Color color)
    {
        // Requests made during a fade are dropped, not queued.
        if (Fading) return;
        Instance.levelName = levelName;
        Instance.StartFade(fadeOutTime, fadeInTime, color);
    }

    public static void LoadLevel(int levelIndex, float fadeOutTime, float fadeInTime, Color color)
    {
        if (Fading) return;
        Instance.levelName = string.Empty;
        Instance.levelIndex = levelIndex;
        Instance.StartFade(fadeOutTime, fadeInTime, color);
    }
}
