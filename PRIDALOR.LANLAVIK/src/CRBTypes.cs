/*
 * Keeps two serializable data holders for catalog positions. SwitchVariable ties a variable number
 * to position numbers that must be present or must be absent, and can deep-copy itself or stream
 * itself as count-prefixed lists of position-number strings. Suchtitel keeps a sorted, observable
 * list of search titles. Each title is built from a position's search title text as one normalized
 * line. Every change raises a Reset notification so bound views reload.
 */
using System;
using System.Collections.Generic;
using PRIDALOR.LIB;
using System.Collections.Specialized;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// NPKonline.Traverse fills one of these for each downloaded variable that has required or
    /// disallowed nodes, with full position numbers.
    /// </summary>
    [Serializable]
    public class SwitchVariable
    {
        public string VarNr;
        public IPositionsnummer[] requiredNum;
        public IPositionsnummer[] disallowedNum;

        public SwitchVariable()
        {
        }
        /// <summary>
        /// Deep copy: each position number is cloned, so changing the copy never touches the
        /// source. Both arrays of that must be non-null.
        /// </summary>
        public SwitchVariable(SwitchVariable that)
        {
            VarNr = that.VarNr;
            requiredNum = new IPositionsnummer[that.requiredNum.Length];
            for( int i=0; i<that.requiredNum.Length; i++ )
            {
                requiredNum[i] = (IPositionsnummer)that.requiredNum[i].Clone();
            }
            disallowedNum = new IPositionsnummer[that.disallowedNum.Length];
            for (int i = 0; i < that.disallowedNum.Length; i++)
            {
                disallowedNum[i] = (IPositionsnummer)that.disallowedNum[i].Clone();
            }
        }

        /// <summary>
        /// The layout is VarNr, then the required count and each Posnum, then the disallowed count
        /// and each Posnum. Deserialize reads exactly this order, so the two methods must change
        /// together.
        /// </summary>
        public void Serialize(BinaryWriterD5 writer)
        {
            writer.WriteStringNullable(VarNr);
            writer.Write(requiredNum.Length);
            foreach(IPositionsnummer it in requiredNum)
            {
                writer.WriteStringNullable(it.Posnum);
            }
            writer.Write(disallowedNum.Length);
            foreach (IPositionsnummer it in disallowedNum)
            {
                writer.WriteStringNullable(it.Posnum);
            }
        }
        public void Deserialize(BinaryReaderD5 reader)
        {
            VarNr = reader.ReadStringNullable();
            int count = reader.ReadInt32();
            requiredNum = new IPositionsnummer[count];
            for( int i=0; i<count; i++ )
            {
                string str = reader.ReadStringNullable();
                // A null string leaves that slot null instead of creating a position number.
                if (str != null)
                {
                    requiredNum[i] = new Positionsnummer(str);
                }
            }
            int count2 = reader.ReadInt32();
            disallowedNum = new IPositionsnummer[count2];
            for (int i = 0; i < count2; i++)
            {
                string str = reader.ReadStringNullable();
                if (str != null)
                {
                    disallowedNum[i] = new Positionsnummer(str);
                }
            }
        }
    }

    /// <summary>
    /// Enthält eine Liste von Suchtiteln, Sortiert
    /// </summary>
    [Serializable]
    public class Suchtitel : ISuchtitel
    {
        /// <summary>
        /// The text object is both key and value, so the sort and duplicate checks use the list's
        /// comparison of position texts.
        /// </summary>
        private ObservableSortedSuchtitelList<IPositionstext> suchtitelListe = new ObservableSortedSuchtitelList<IPositionstext>();

        public Suchtitel()
        {
        }

        public ObservableSortedSuchtitelList<IPositionstext> SortedListe { get { return suchtitelListe; } }

        public IList<IPositionstext> Liste { get { return suchtitelListe.Values; } }

        public void AddSuchtitel(IPosition p)
        {
            // A position with an empty search title adds nothing.
            if (p.Suchtiteltext.ToString().Length > 0)
            {
                IPositionstext suchPos = new Positionstext();
                ITextzeile textzeile = new Textzeile();
                // The whole search title becomes one line numbered "01". Two positions whose
                // normalized titles compare equal give a single entry, because of the ContainsKey
                // check below.
                textzeile.ZeileNr = "01";
                textzeile.Text = p.Suchtiteltext.ToString(eToStringFormat.Txt_Volltext_normalisiert);
                suchPos.AddTextzeile(textzeile);
                if (!suchtitelListe.ContainsKey(suchPos))
                {
                    suchtitelListe.Add(suchPos, suchPos);
                    // Reset is raised only when an entry was really added.
                    suchtitelListe.OnCollectionChanged(NotifyCollectionChangedAction.Reset);
                }
            }
        }

        public void Clear()
        {
            suchtitelListe.Clear();
            suchtitelListe.OnCollectionChanged(NotifyCollectionChangedAction.Reset);
        }
    }

}
