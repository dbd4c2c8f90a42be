/// <summary>
/// Called once an animation has finished playing.
/// </summary>
public delegate void AnimationCompleteCallback();
