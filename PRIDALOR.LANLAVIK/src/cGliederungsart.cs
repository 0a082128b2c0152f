/*
 * Names the classification kinds as string constants and decides whether a classification of a
 * given kind comes from one of the standard resource paths listed below.
 */
using System;
using System.Linq;

namespace PRIDALOR.LANLAVIK
{
    public static class cGliederungsart
    {
        public const string KostenArt = "COSTTYPECLASSIFICATION";
        public const string ObjPos = "OBJECTWITHLOCATEDPOSITION";
        public const string ElementArt = "ELEMENTCLASSIFICATION";
        public const string EinrTyp = "EQUIPMENTTYPE";
        public const string VarGr = "VARIANTGROUP";
        public const string Nutzungsgliederung = "NUTZUNGSGLIEDERUNG";
        public const string Raumgliederung = "RAUMGLIEDERUNG";

        /// <summary>
        /// Returns true only for a cost-type classification whose source contains one of the three
        /// cost paths, or for an element classification from the element path; an
        /// object-with-position classification always yields false. Matching is a case-sensitive
        /// substring test, and source must not be null when the kind is one of those three.
        /// </summary>
        public static bool IsStandardGliederungLANLAVIK( string gliederungsart, string source )
        {
            if ( gliederungsart == KostenArt )
            {
                if ( source.Contains( "resources.lanlavik.ch/classifications/eBKP-H" )
                    || source.Contains( "resources.lanlavik.ch/classifications/eBKP-T" )
                    || source.Contains( "resources.lanlavik.ch/classifications/BKP" ) )
                    return true;
            }
            if ( gliederungsart == ObjPos )
            {
                if ( source.Contains( "resources.lanlavik.ch/classifications/OGL" ) )
                    return false;
            }
            if ( gliederungsart == ElementArt )
            {
                if ( source.Contains( "resources.lanlavik.ch/classifications/EKG" ) )
                    return true;
            }
            return false;
        }
    }
}
