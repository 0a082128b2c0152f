/*
 * Provides WPF ValidationRule classes for editing Teilmenge fields. Each rule first parses the
 * input with one of three shared helpers: a string with a wildcard check, a single character, or a
 * decimal in the binding's culture. It then assigns the parsed value to the matching property of a
 * new, separate Teilmenge. If that setter throws, the exception message becomes the validation
 * error, so the field rules live in Teilmenge's setters. PreisRelVB checks its own six-digit
 * format instead, and MWStSatz accepts an empty string before parsing.
 */
using System;
using System.Linq;
using System.Windows.Controls;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Static helpers shared by all the rules below.
    /// </summary>
    public class TeilmengeValidationRuleBase
    {
        /// <summary>
        /// A new instance for each check, so a test assignment never touches the object the binding
        /// edits.
        /// </summary>
        public static Teilmenge test()
        {
            return new Teilmenge();
        }

        /// <summary>
        /// Builds a Teilmenge from that through its copy constructor.
        /// </summary>
        public static Teilmenge test(Teilmenge that)
        {
            return new Teilmenge(that);
        }

        /// <summary>
        /// The value must not be null, since ToString is called on it. NumberStyles.Number allows a
        /// sign, spaces around the number and group separators, but no exponent or currency symbol,
        /// so "1.234,5" in de-DE gives 1234.5.
        /// </summary>
        public static ValidationResult decimal_ValidationRule(object value, System.Globalization.CultureInfo cultureInfo, out decimal d)
        {
            // TryParse uses the culture passed to Validate, which is the one the binding converts
            // with, so the accepted text is stored as the same number.
            bool bOk = decimal.TryParse(value.ToString(), System.Globalization.NumberStyles.Number, cultureInfo, out d);
            if (bOk)
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                return new ValidationResult(false, "das ist keine gültige Zahl");
            }
        }

        /// <summary>
        /// Succeeds only for a string of exactly one character: "" and "ab" both fail.
        /// </summary>
        public static ValidationResult char_ValidationRule(object value, out char c)
        {
            bool bOk = char.TryParse(value.ToString(), out c);
            if (bOk)
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                return new ValidationResult(false, "ein einziges Zeichen wird hier erwartet");
            }
        }

        /// <summary>
        /// The wildcard * may only be the last character. "12*" passes; "1*2" fails because i = 1
        /// and i + 1 = 2 is below the length 3. A string without * always passes.
        /// </summary>
        public static ValidationResult string_ValidationRule(object value, out string s)
        {
            s = value.ToString();

            int i = s.IndexOf('*');
            if (i >= 0 && i + 1 < s.Length)
            {
                return new ValidationResult(false, "nach dem Joker Zeichen (*) darf kein weiteres Zeichen folgen");
            }
            return ValidationResult.ValidResult;
        }


    }

    /// <summary>
    /// Checks text for the KostenArt property; the pattern below is the same in each string, char
    /// and decimal rule of this file.
    /// </summary>
    public class KostenArt_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s;
            var result = TeilmengeValidationRuleBase.string_ValidationRule(value, out s);
            // A parse failure is returned as it is, and the setter is not tried.
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }

            // The Teilmenge setter holds the real check; any exception it throws becomes an
            // invalid result carrying its message.
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.KostenArt = s;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// Same pattern as KostenArt, but the value goes to KostenArtCode.
    /// </summary>
    public class KostenArtCode_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s;
            var result = TeilmengeValidationRuleBase.string_ValidationRule(value, out s);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.KostenArtCode = s;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// Same pattern, with the value going to ObjPos.
    /// </summary>
    public class ObjPos_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s;
            var result = TeilmengeValidationRuleBase.string_ValidationRule(value, out s);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.ObjPos = s;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// Same pattern, with the value going to ElementArt.
    /// </summary>
    public class ElementArt_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s;
            var result = TeilmengeValidationRuleBase.string_ValidationRule(value, out s);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.ElementArt = s;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// Same pattern, with the value going to ElementArtCode.
    /// </summary>
    public class ElementArtCode_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s;
            var result = TeilmengeValidationRuleBase.string_ValidationRule(value, out s);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.ElementArtCode = s;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// Same pattern, with the value going to Nutzungsgliederung.
    /// </summary>
    public class Nutzungsgliederung_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s;
            var result = TeilmengeValidationRuleBase.string_ValidationRule(value, out s);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.Nutzungsgliederung = s;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// Same pattern, with the value going to Raumgliederung.
    /// </summary>
    public class Raumgliederung_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s;
            var result = TeilmengeValidationRuleBase.string_ValidationRule(value, out s);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.Raumgliederung = s;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// Same pattern, with the value going to VarGr.
    /// </summary>
    public class VarGr_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s;
            var result = TeilmengeValidationRuleBase.string_ValidationRule(value, out s);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.VarGr = s;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// Same pattern, with the value going to EinrTyp.
    /// </summary>
    public class EinrTyp_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s;
            var result = TeilmengeValidationRuleBase.string_ValidationRule(value, out s);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.EinrTyp = s;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// The string helper runs first, so a wildcard followed by more characters fails with the
    /// wildcard message before the six-digit check.
    /// </summary>
    public class PreisRelVB_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s;
            var result = TeilmengeValidationRuleBase.string_ValidationRule(value, out s);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            // Empty input is accepted without further checks; any other value must be exactly six
            // digits, e.g. "123456" passes and "12.345" or "12A456" fail.
            if (!string.IsNullOrEmpty(s))
            {
                // Unlike the other rules, no Teilmenge setter is consulted, so length and digits
                // are checked here.
                if (s.Length != 6 || s.Any(ch => ch < '0' || ch > '9'))
                {
                    return new ValidationResult(false, "hier wird eine 6-stellige Nummer (ohne Punkt) erwartet");
                }
            }
            // Reaching this line means the helper succeeded and the format check passed, so result
            // is valid.
            return result;
        }
    }

    /// <summary>
    /// Needs exactly one character, which is then passed to the MengenArt setter.
    /// </summary>
    public class MengenArt_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            char c;
            var result = TeilmengeValidationRuleBase.char_ValidationRule(value, out c);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.MengenArt = c;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
        }

    /// <summary>
    /// Parses a decimal in the binding culture and passes it to the Menge setter.
    /// </summary>
    public class Menge_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            decimal d;
            var result = TeilmengeValidationRuleBase.decimal_ValidationRule(value, cultureInfo, out d);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.Menge = d;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// Needs exactly one character, which is then passed to the PreisArt setter.
    /// </summary>
    public class PreisArt_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            char c;
            var result = TeilmengeValidationRuleBase.char_ValidationRule(value, out c);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.PreisArt = c;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
        }

    /// <summary>
    /// Parses a decimal in the binding culture and passes it to the PreisKV setter.
    /// </summary>
    public class PreisKV_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            decimal d;
            var result = TeilmengeValidationRuleBase.decimal_ValidationRule(value, cultureInfo, out d);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.PreisKV = d;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// Parses a decimal in the binding culture and passes it to the vRG setter.
    /// </summary>
    public class vRG_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            decimal d;
            var result = TeilmengeValidationRuleBase.decimal_ValidationRule(value, cultureInfo, out d);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                test.vRG = d;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }

    /// <summary>
    /// The same as the other decimal rules, except that an empty string is accepted.
    /// </summary>
    public class MWStSatz_ValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Without this early return, decimal.TryParse would reject "" and the field could not
            // be left blank. A null value or a non-string value still goes through parsing.
            if (value is string && string.IsNullOrEmpty((string)value))
            {
                return new ValidationResult(true, null);
            }
            decimal d;
            var result = TeilmengeValidationRuleBase.decimal_ValidationRule(value, cultureInfo, out d);
            if (result != ValidationResult.ValidResult)
            {
                return result;
            }
            try
            {
                Teilmenge test = TeilmengeValidationRuleBase.test();
                // Only a value that parsed as a decimal gets here, and the MWStSatz setter gives
                // the final check.
                test.MWStSatz = d;
                return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }
        }
    }
}
