/*
 * Serializable pair of a link and its descriptive text.
 */
using System;


namespace PRIDALOR.LANLAVIK
{
    [Serializable]
    public class KontextdatenWeblink
    {
        public string Description { get; set; }
        public string Link { get; set; }

    }
}
