/*
 * Lists states from UnInit through Idle, Pos, Angle, Done and Apply. UnInit is the default value.
 */
namespace CalroVex.CommonComponents.TartUI.Panels
{
    enum commAngleState { UnInit, Idle, Pos, Angle, Done, Apply };
}
