using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void MoveThatWheelTurns200DegreesASecond()
    {
        var wheel = Obj("Wheel");
        Add<MoveThatWheel>().wheelObject = wheel;
        Frames(2, 0.25f);
        Assert.Equal(360f - 100f, wheel.transform.localEulerAngles.z, 3);
    }
}
