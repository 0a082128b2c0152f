/*
 * Wraps one billing-state enum value in a serializable struct and turns it into German display
 * text. Etappe stores it as its status and compares only this enum value when it decides whether
 * to raise a change notification.
 */
using System;
using System.Xml.Serialization;

namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public struct Abrechnungsstatus
    {
        #region Enums

        public enum eStatus
        {
            /// <summary>
            /// Because inaktiv is set to -1, nicht_verrechnet gets 0, which is also the value of a
            /// default-constructed struct; verrechnet is 1 and geplant is 2.
            /// </summary>
            inaktiv = -1,
            nicht_verrechnet,
            verrechnet,
            geplant
        }
        #endregion

        #region Fields

        public eStatus Status;

        #endregion

        #region Properties

        /// <summary>
        /// Each named state maps to its own text. An integer that is none of the four named values,
        /// which only an explicit cast can produce, yields "unbekannt".
        /// </summary>
        public string sStatus
        {
            get
            {
                if (this.Status == eStatus.inaktiv)
                {
                    return "inaktiv";
                }
                else if (this.Status == eStatus.geplant)
                {
                    return "geplant";
                }
                else if (this.Status == eStatus.nicht_verrechnet)
                {
                    return "nicht verrechnet";
                }
                else if (this.Status == eStatus.verrechnet)
                {
                    return "verrechnet";
                }
                else return "unbekannt";
            }
        }

        #endregion

        #region Constructor

        public Abrechnungsstatus(eStatus status)
        {
            this.Status = status;
        }

        #endregion
    }
}
