// Stand-in for GUIQuadObj, the quad GUI kit's frame-animated object: StartFPS plays its frames.
using UnityEngine;

public class GUIQuadObj : MonoBehaviour
{
    public enum FrameMode { SinglePlay }

    public int currentFrame;
    int startFrame, endFrame, fps;
    float time;
    bool playing;

    public void StartFPS(int startFrame, int endFrame, int fps, FrameMode mode)
    {
        this.startFrame = currentFrame = startFrame;
        this.endFrame = endFrame;
        this.fps = fps;
        time = 0f;
        playing = true;
    }

    // SinglePlay stops on the end frame.
    void Update()
    {
        if (!playing) return;
        time += Time.deltaTime;
        currentFrame = startFrame + (int)(time * fps);
        if (currentFrame >= endFrame)
        {
            currentFrame = endFrame;
            playing = false;
        }
    }
}
