// Stand-in for the car controller's mobile controls: only the chosen kind of control,
// 0 buttons, 1 tilt, 2 steering wheel.
public class RCC_MobileButtons
{
    public static int index;
}
