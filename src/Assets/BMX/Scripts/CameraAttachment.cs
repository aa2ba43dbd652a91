// Something fixed to the game camera; the game fixes nothing to it.
public class CameraAttachment
{
}
