using UnityEngine;
using Xunit;

public class WorldTests : Scene {
	[Fact]
	public void VibrateHoldsForItsDurationThenClears() {
		Vibration v = Level().AddComponent<Vibration>();
		Engine.Run(0.1f);
		v.Vibrate(0.5f);
		Engine.Run(0.4f);
		Assert.True((bool)typeof(Vibration).GetField("shouldVibrate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(v));
		Engine.Run(0.2f);
		Assert.False((bool)typeof(Vibration).GetField("shouldVibrate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(v));
	}
}
