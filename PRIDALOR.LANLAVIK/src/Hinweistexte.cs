namespace PRIDALOR.LANLAVIK
{
    using System;
    using System.Collections.Generic;
    using System.IO;
	using PRIDALOR.LIB;
	
	
    /// <summary>
    /// Die Hinweistexte einer Position/Variable
    /// </summary>
    [Serializable]
    public class Hinweistexte
    {
        /// <summary>
        /// Dictionary für varnr und Hinweistexte
        /// </summary>
        private Dictionary<string, string> ZuVariable = new Dictionary<string, string>();


        /// <summary>
        /// Setzt den Hinweistext für aktuelle Position
        /// </summary>
        /// <param name="hinweistext">Der Hinweistext</param>
        public void setHinweistextZuPosition(string hinweistext)
        {
            // Two spaces are the key for the position-level text. Add throws if it is already set,
            // and the same happens for a varnr of two spaces.
            ZuVariable.Add("  ", hinweistext);
        }

        /// <summary>
        /// Gibt den aktuellen Hinweistext zur Position zurück
        /// </summary>
        /// <returns>Hinweistext</returns>
        public string getHinweistextZuPosition()
        {
            string hinweistext = "";
            // TryGetValue sets the out value to null on a miss, so the "" default is overwritten
            // and the result is null.
            ZuVariable.TryGetValue("  ", out hinweistext);
            return hinweistext;
        }

        /// <summary>
        /// Setzt den Hinweistext für aktuelle Variable
        /// </summary>
        /// <param name="varnr">Die Variablennummer</param>
        /// <param name="hinweistext">Der Hinweistext</param>
        public void setHinweistextZuVariable(string varnr, string hinweistext)
        {
            ZuVariable.Add(varnr, hinweistext);
        }

        /// <summary>
        /// Gibt den aktuellen Hinweistext zurück
        /// </summary>
        /// <returns>Hinweistext</returns>
        public string getHinweistextZuVariable(string varnr)
        {
            string hinweistext = "";
            // A missing varnr returns null, not "".
            ZuVariable.TryGetValue(varnr, out hinweistext);
            return hinweistext;
        }



        /// <summary>
        /// Serialisiert die Hinweistexte in den gegebenen BinaryWriter
        /// </summary>
        /// <param name="writer">Der zu verwendende BinaryWriter</param>
        public void Serialize(BinaryWriterD5 writer)
        {
            // The format is the count as Int32 followed by key and value pairs; Deserialize reads
            // exactly this order.
            writer.Write(ZuVariable.Count);
            foreach (KeyValuePair<string, string> kvPair in ZuVariable)
            {
                writer.WriteStringNullable(kvPair.Key);

                writer.WriteStringNullable(kvPair.Value);
            }
        }

        /// <summary>
        /// Holt die Hinweistexte aus dem gegebenen BinaryReader
        /// </summary>
        /// <param name="reader">Der zu verwendende BinaryReader</param>
        public void Deserialize(BinaryReaderD5 reader)
        {
            int n = reader.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                string key = reader.ReadStringNullable();
                string val = reader.ReadStringNullable();

                // The indexer overwrites instead of throwing, so existing entries with the same
                // key are replaced and other entries are kept.
                ZuVariable[key] = val;
            }
        }
    }
}
