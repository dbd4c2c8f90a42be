using UnityEngine;

/// <summary>
/// Plays a frame's 3D cutscene. While it plays, the main UI camera also draws the cutscene's layer;
/// when it ends, or on Stop, the cutscene is hidden and the camera's culling mask restored.
/// </summary>
public class UICutscenePlayer : MonoBehaviour
{
    public UICutscene3DObject _Cutscene;

    public Camera _CullingMaskMainCamera;

    private int _savedCullingMask;
    private bool _playing;

    public void Play()
    {
        if (_playing)
        {
            return;
        }
        _playing = true;

        if (_CullingMaskMainCamera != null)
        {
            _savedCullingMask = _CullingMaskMainCamera.cullingMask;
            _CullingMaskMainCamera.cullingMask |= 1 << _Cutscene.gameObject.layer;
        }
        _Cutscene.OnFinished(gameObject, "OnCutsceneFinished");
        _Cutscene.gameObject.SetActive(true);
        _Cutscene.Play();
    }

    public void OnCutsceneFinished()
    {
        Stop();
    }

    public void Stop()
    {
        if (!_playing)
        {
            return;
        }
        _playing = false;

        if (_CullingMaskMainCamera != null)
        {
            _CullingMaskMainCamera.cullingMask = _savedCullingMask;
        }
        // Hiding the cutscene also stops its finish check, which would otherwise repeat every frame.
        _Cutscene.gameObject.SetActive(false);
    }
}
