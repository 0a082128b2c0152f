using System.Runtime.Serialization;
using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    public class AusmasszeileTests
    {
        [Fact]
        public void DeserializedLine_IsShownByFilter()
        {
            Assert.True(new Ausmasszeile(42).IsFiltered);

            // The BinaryFormatter creates the object without running constructor or field
            // initializers and then calls its deserialization callback. It cannot walk this class
            // under Mono (no WPF), so the two steps are taken here.
            var back = (Ausmasszeile)FormatterServices.GetUninitializedObject(typeof(Ausmasszeile));
            var callback = back as IDeserializationCallback;
            Assert.NotNull(callback);
            callback.OnDeserialization(null);

            Assert.True(back.IsFiltered);
        }
    }
}
