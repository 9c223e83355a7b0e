/// <summary>
/// An enum of two camera modes, Free and Follow.
/// </summary>
public class AerobaticFigureEditorCamera
{
    public enum CameraMode
    {
        Free,
        Follow
    }
}
