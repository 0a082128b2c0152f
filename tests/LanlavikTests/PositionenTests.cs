using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    public class PositionenTests
    {
        [Fact]
        public void TeilmengenChange_WithoutUpdateSubscriber_IsAccepted()
        {
            // Positions cannot be created here (they carry WPF members); the forwarding does not
            // look at the position.
            var positionen = new Positionen<KatalogPosition>(null);

            Assert.True(positionen.UpdatePosition_Teilmengen(null, "Teilmengen"));
        }
    }
}
