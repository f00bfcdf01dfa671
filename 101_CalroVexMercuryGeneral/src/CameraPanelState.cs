/*
 * Camera panel setup stages: none, camera chosen, camera and resolution chosen.
 */
namespace CalroVex.Mercury.General
{
    public enum CameraPanelState
    {
        Init,
        CameraSelected,
        CameraAndResolutionSelected
    }
}
