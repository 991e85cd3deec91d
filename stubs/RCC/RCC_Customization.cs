// Stand-in for RCC (Realistic Car Controller), the car-physics asset: its customization helper, a
// plain stand-in written from the game's calls, not the vendor's code.

public static class RCC_Customization {
    /// <summary>
    /// Stores the steering and traction helper strengths on the car.
    /// </summary>
    public static void SetSHStrength(RCC_CarControllerV3 car, float steering, float traction) {
        car.steerHelperStrength = steering;
        car.tractionHelperStrength = traction;
    }
}
