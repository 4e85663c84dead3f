using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace GisCore.Extensions.StringExtension
{
    /// <summary>
    /// Provides a set of extension methods for parsing and transforming strings.
    /// </summary>
    public static class StringExtensions
    {
        #region parsers

        /// <summary>
        /// Kept only so existing callers fail to compile; the true flag turns any use into a build
        /// error.
        /// </summary>
        [Obsolete("The method was replaced with overloaded 'ParseDouble' with possibility to define a default value", true)]
        public static double ParseDoubleOrNaN(this string value)
        {
            // Convert the text to a Double and determine if it is a number.
            double dRange;
            // A comma is turned into a point and parsed with the en-US culture, so "1,5" gives
            // 1.5; an empty string or any sign or exponent gives NaN.
            if (value == "" || !double.TryParse(value.Replace(",", "."), NumberStyles.AllowDecimalPoint, new CultureInfo("en-US", false), out dRange))
            {
                 dRange = double.NaN;
            }

            return dRange;
        }

        [Obsolete("The method was replaced with overloaded 'ParseInt' with possibility to define a default value", true)]
        public static int ParseIntOrZero(this string str)
        {
            try
            {
                // Convert.ToInt32 returns 0 for a null string rather than throwing, so null and
                // unparsable text both end up as 0.
                return Convert.ToInt32(str, new CultureInfo("en-US", false));
            }
            catch
            {
                return 0;
            }
        }

        [Obsolete("The method was replaced with overloaded 'ParseLong' with possibility to define a default value", true)]
        public static long ParseLongOrZero(this string str)
        {
            try
            {
                return Convert.ToInt64(str, new CultureInfo("en-US", false));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Determines whether the string contains a valid number or not.
        /// </summary>
        /// <param name="s">The extended string.</param>
        /// <returns>The value indicating whether contains the string a valid number or not.</returns>
        public static bool IsNumber(this string s)
        {
            // NaN is the sentinel, so a string holding "NaN" itself counts as not a number.
            return !double.IsNaN(s.ParseDouble(double.NaN));
        }

        /// <summary>
        /// Converts the string representation of a logical value to its Boolean equivalent.
        /// </summary>
        /// <param name="value">The extended string.</param>
        /// <returns>A Boolean value equivalent to the logical value contained in <paramref name="value"/>.</returns>
        /// <exception cref="System.ArgumentNullException">If the <paramref name="value"/> is <b>null</b> reference.</exception>
        /// <exception cref="System.FormatException">If the <paramref name="value"/> is not a valid Boolean value.</exception>
        public static bool ParseBoolean(this string value)
        {
            return bool.Parse(value);
        }

        /// <summary>
        /// Converts the string representation of a logical value to its Boolean equivalent.
        /// </summary>
        /// <param name="value">The extended string.</param>
        /// <param name="def">A default value.</param>
        /// <returns>A Boolean value equivalent to the logical value contained in <paramref name="value"/> or the default value if the conversion failed.</returns>
        /// <exception cref="System.ArgumentNullException">If the <paramref name="value"/> is <b>null</b> reference.</exception>
        public static bool ParseBoolean(this string value, bool def)
        {
            bool result;
            // Only "True"/"False" in any case, with surrounding whitespace, succeed; "1", "yes" or
            // null give the default.
            return bool.TryParse(value, out result) ? result : def;
        }
         
        /// <summary>
        /// Converts the string representation of a double value to its double-precision floating-point number equivalent.
        /// </summary>
        /// <param name="value">The extended string.</param>
        /// <returns>A double-precision floating-point number equivalent to the value contained in <paramref name="value"/>.</returns>
        /// <exception cref="System.ArgumentNullException">If the <paramref name="value"/> is <b>null</b> reference.</exception>
        /// <exception cref="System.FormatException">If the <paramref name="value"/> is not a valid double-precision floating-point number.</exception>
        public static double ParseDouble(this string value)
        {
            double result;
            // The current culture is tried first, without group separators, and en-US only as a
            // fallback, so "1.5" under a comma-decimal culture reaches the fallback.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
                result = double.Parse(value.Replace(',', '.'), new CultureInfo("en-US", false));
            return result;
        }

        /// <summary>
        /// Converts the string representation of a double value to its double-precision floating-point number equivalent.
        /// </summary>
        /// <param name="value">The extended string.</param>
        /// <param name="def">A default value.</param>
        /// <returns>A double-precision floating-point number equivalent to the value contained in <paramref name="value"/> or the default value if the conversion failed.</returns>
        /// <exception cref="System.ArgumentNullException">If the <paramref name="value"/> is <b>null</b> reference.</exception>
        public static double ParseDouble(this string value, double def)
        {
            return value.ParseDouble(def, false);
        }

        /// <summary>
        /// Converts the string representation of a double value to its double-precision floating-point number equivalent.
        /// </summary>
        /// <param name="value">The extended string.</param>
        /// <param name="def">A default value.</param>
        /// <param name="allowNaN">A value indicating whether is <see cref="double.NaN"/> value of <see cref="double"/> allowed value or not.</param>
        /// <returns>A double-precision floating-point number equivalent to the value contained in <paramref name="value"/> or the default value if the conversion failed.</returns>
        public static double ParseDouble(this string value, double def, bool allowNaN)
        {
            double result;
            // Same two-step order as the throwing overload; the fallback uses NumberStyles.Any, so
            // currency symbols and exponents are accepted there.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
                if (!double.TryParse(value.Replace(',', '.'), NumberStyles.Any, new CultureInfo("en-US", false), out result))
                    result = def;

            // A parsed "NaN" is mapped to the default unless allowNaN is set. Passing NaN as the
            // default returns NaN either way.
            return !allowNaN && double.IsNaN(result) ? def : result;
        }

        /// <summary>
        /// Converts the specified string representation of a number to its 8-bit unsigned integer equivalent using the default provider.
        /// 
        /// Please see http://msdn.microsoft.com/en-us/library/0cts5kh4.aspx for more information about conversion.
        /// 
        /// Some of the exceptions:
        /// The str parameter is a null reference ("Nothing" in Visual Basic).
        /// 
        /// The str parameter does not consist of an optional sign character followed by a sequence of digits ranging from 0 to 9.
        /// 
        /// The str parameter represents a number less than Byte.MinValue or greater than Byte.MaxValue.
        /// </summary>
        /// <param name="str">The extended string.</param>
        /// <returns>A byte value.</returns>
        public static byte ParseByte(this string str)
        {
            // Convert.ToByte returns 0 for null instead of throwing, unlike the TryParse overload
            // below.
            return Convert.ToByte(str, new CultureInfo("en-US", false));
        }

        public static byte ParseByte(this string str, byte def)
        {
            byte ret;
            // Uses the current culture, not en-US, so the accepted sign and whitespace follow the
            // user's settings.
            return byte.TryParse(str, out ret) ? ret : def;
        }

        /// <summary>
        /// Converts the specified string representation of a number to its 32-bit signed integer equivalent using the default provider.
        /// 
        /// Please see http://msdn.microsoft.com/en-us/library/0b78ftxz.aspx for more information about conversion.
        /// 
        /// Some of the exceptions:
        /// The str parameter is a null reference ("Nothing" in Visual Basic).
        /// 
        /// The str parameter does not consist of an optional sign character followed by a sequence of digits ranging from 0 to 9.
        /// 
        /// The str parameter represents a number less than Int32.MinValue or greater than Int32.MaxValue.
        /// </summary>
        /// <param name="str">The extended string.</param>
        /// <returns>An integer value.</returns>
        public static int ParseInt(this string str)
        {
            // A null string gives 0 here; only non-numeric or out-of-range text throws.
            return Convert.ToInt32(str, new CultureInfo("en-US", false));
        }

        public static int ParseInt(this string str, int def)
        {
            int i;
            // Overflowing input such as "3000000000" fails the TryParse and yields the default.
            return int.TryParse(str, out i) ? i : def;
        }

        /// <summary>
        /// Converts the string representation of a number to its 64-bit signed integer equivalent using the default provider.
        /// 
        /// Some of the exceptions:
        /// The str parameter is a null reference.
        /// 
        /// The str parameter does not consist of an optional sign character followed by a sequence of digits ranging from 0 to 9.
        /// 
        /// The str parameter represents a number less than Int64.MinValue or greater than Int64.MaxValue.
        /// </summary>
        /// <param name="str">The extended string.</param>
        /// <returns>A long value.</returns>
        public static long ParseLong(this string str)
        {
            // A null string yields 0, not an exception.
            return Convert.ToInt64(str, new CultureInfo("en-US", false));
        }

        public static long ParseLong(this string str, IFormatProvider formatProvider)
        {
            return Convert.ToInt64(str, formatProvider);
        }

        public static long ParseLong(this string str, IFormatProvider formatProvider, NumberStyles numberStyles)
        {
            // long.Parse throws on null, unlike the Convert-based overloads above.
            return long.Parse(str, numberStyles, formatProvider);
        }

        public static long ParseHexToLong(this string str)
        {
            // HexNumber accepts no "0x" prefix and no sign. Sixteen digits starting 8–F wrap to a
            // negative long, so "FFFFFFFFFFFFFFFF" gives -1.
            return long.Parse(str, NumberStyles.HexNumber, new CultureInfo("en-US", false));
        }
        public static long ParseLong(this string str, long def)
        {
            long i;
            // Null, empty or out-of-range text returns the default.
            return long.TryParse(str, out i) ? i : def;
        }

        public static string ToAscii(this string s)
        {
            string returnValue = "";
            char c;
            int iSpecChr = -1;

            for (int i = 0; i < s.Length; i++)
            {
                c = s[i];
                // The two letter tables are matched by position, so every character added to this
                // one needs its ASCII letter at the same index in the table below.
                iSpecChr = "áâăäčćďěéëíĺľňńóöőôřšťúůűüýžźÁÂĂÄČĆĎĚÉËÍĹĽŃŇÓÖŐÔŘŠŤÚŮŰÜÝŽŹ".IndexOf(c);
                // Characters outside the table pass through unchanged, so other non-ASCII letters
                // stay in the result.
                if (iSpecChr == -1) returnValue += c;
                else
                {
                    char c2 = "aaaaccdeeeillnnoooorstuuuuyzzAAAACCDEEEILLNNOOOORSTUUUUYZZ"[iSpecChr];
                    returnValue += c2;
                }
            }
            return returnValue;
        }

        public static string EvaluateEnvironmentVariables(this string s)
        {
            if (s == null) return null;
            // BaseDirectory ends with a separator, so GetDirectoryName only strips that separator
            // and returns the directory itself.
            if (s.Contains("$(APPLICATION_DIRECTORY)")) s = s.Replace("$(APPLICATION_DIRECTORY)", Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory));
            // GetCallingAssembly resolves to the caller of this method, so the result depends on
            // which assembly calls it.
            if (s.Contains("$(ASSEMBLY_DIRECTORY)")) s = s.Replace("$(ASSEMBLY_DIRECTORY)", Path.GetDirectoryName(new Uri(Assembly.GetCallingAssembly().EscapedCodeBase).LocalPath));
            // GetEntryAssembly can be null in hosted or test processes, which makes this line
            // throw.
            if (s.Contains("$(APPLICATION_ASSEMBLY)")) s = s.Replace("$(APPLICATION_ASSEMBLY)", new Uri(Assembly.GetEntryAssembly().EscapedCodeBase).LocalPath);
            if (s.Contains("$(APPLICATION_NAME)")) s = s.Replace("$(APPLICATION_NAME)", Path.GetFileNameWithoutExtension(new Uri(Assembly.GetEntryAssembly().EscapedCodeBase).LocalPath));
            if (s.Contains("$(APPLICATION_ASSEMBLY_NAME)")) s = s.Replace("$(APPLICATION_ASSEMBLY_NAME)", Path.GetFileName(new Uri(Assembly.GetEntryAssembly().EscapedCodeBase).LocalPath));
            // The per-user config file sits in a version folder, so "..", the folder above it,
            // gives a directory shared across versions.
            if (s.Contains("$(APPLICATION_USERLOCAL_DIRECTORY)")) s = s.Replace("$(APPLICATION_USERLOCAL_DIRECTORY)", Path.GetFullPath(Path.Combine(Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath), "..")));
            // Application tokens are replaced before %VAR% expansion, so a value substituted above
            // is itself expanded if it contains %...% pairs.
            return ExpandEnvironmentVariables(s);
        }

        public static string ExpandEnvironmentVariables(this string name)
        {
            if (name == null) return null;

            string[] sections = name.Split(new char[] { '%' });
            // Fewer than two '%' signs means there is no complete %NAME% pair, so the text is
            // returned untouched.
            if (sections.Length < 3) return name;

            StringBuilder newName = new StringBuilder(sections[0]);
            string value = null;
            // The last section is never a variable name; it is appended after the loop.
            for (int i = 1; i < sections.Length - 1; i++)
            {

                // After a successful lookup the next section lies outside the %...% pair, so it is
                // copied literally and lookup resumes after it. "%A%x%B%" with A and B set gives
                // the value of A, then x, then the value of B.
                if (value != null) // this section already was transformed -> add
                {
                    newName.Append(sections[i]);
                    value = null;
                    continue;
                }

                // this variable was not transformed -> look for value
                value = Environment.GetEnvironmentVariable(sections[i], EnvironmentVariableTarget.Process);

                if (value == null)
                {
                    // Lookup order is process, then user, then machine; the first non-null value
                    // wins.
                    value = Environment.GetEnvironmentVariable(sections[i], EnvironmentVariableTarget.User);

                    if (value == null)
                    {
                        value = Environment.GetEnvironmentVariable(sections[i], EnvironmentVariableTarget.Machine);
                    }
                }

                if (value == null)
                {
                    // this section is probably not an env variable -> add '%' back and continue the cycle
                    newName.Append('%');
                    // An unknown name keeps its leading '%'. Its closing '%' becomes the opening
                    // '%' of the next section, so "50%off%PATH%" keeps "50%off" and still expands
                    // PATH.
                    newName.Append(sections[i]);
                }
                else
                {
                    // value was found, it will be added at the next %-position
                    newName.Append(value);
                }
            }

            // make the last iteration (hocus-pocus transformation)
            if (value == null)
            {
                // no previous % character was found, add it to the end
                newName.Append('%');
            }
            // With no unmatched '%' left, the tail follows directly. After an unknown name the
            // dangling '%' is restored above, so "%FOO%" stays "%FOO%".
            newName.Append(sections[sections.Length - 1]);

            return newName.ToString();
        }

        public static byte[] GetBytes(this string value)
        {
            // Encoding.Default is the system ANSI code page, so the bytes differ between machines.
            return value.GetBytes(Encoding.Default);
        }

        public static byte[] GetBytes(this string value, Encoding encoding)
        {
            return encoding.GetBytes(value);
        }

        public static bool IsMatch(this string value, string regexp)
        {
            return Regex.IsMatch(value, regexp);
        }

        public static string Sub(this string s1, string s2)
        {
            // s2 is removed only as a prefix: "abcd".Sub("ab") gives "cd". A null or empty s2
            // returns s1 unchanged.
            if (s1 == null) throw new ArgumentNullException();
            if (string.IsNullOrEmpty(s2)) return s1;
            if (!s1.StartsWith(s2)) throw new InvalidOperationException("The first operand must start with the second one");
            return s1.Substring(s2.Length);
        }

        public static string Multiply(this string s, int num)
        {
            if (num < 0) throw new ArgumentException("The multiplicator must be greater or equal to zero");
            StringBuilder sb = new StringBuilder();
            // "ab".Multiply(3) gives "ababab"; zero gives an empty string, and a null s adds
            // nothing.
            for (int i = 0; i < num; i++)
            {
                sb.Append(s);
            }
            return sb.ToString();
        }

        public static T ParseEnum<T>(this string type)
        {
            // This overload ignores case.
            return type.ParseEnum<T>(true);
        }

        public static T ParseEnum<T>(this string type, bool ignoreCase)
        {
            // Enum.Parse also accepts numeric text and comma-separated names, so "5" returns 5
            // even if no member has that value.
            return (T)Enum.Parse(typeof(T), type, ignoreCase);
        }

        public static T ParseEnum<T>(this string type, bool ignoreCase, T defaultValue)
        {
            try
            {
                // Any failure, including a null string or a T that is not an enum, returns
                // defaultValue.
                return (T)Enum.Parse(typeof(T), type, ignoreCase);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static string MakeRelativePath(this string path1, string path2)
        {
            // Both paths must be absolute, or the Uri constructor throws.
            Uri dir = new Uri(path1);
            Uri full = new Uri(path2);
            // The result is path1 relative to path2, the reverse of the parameter order.
            string rel = Uri.UnescapeDataString(full.MakeRelativeUri(dir).ToString());
            return rel.Replace('/', '\\');
        }

        public static double ParseAngle(this string value)
        {
            double retDouble = 0;

            string[] sections = value.ParseAngleSections();
            for (int i = 0; i < sections.Length; i++)
                retDouble += sections[i].ParseDouble(0) / Math.Pow(60, i);

            // Only W or S make the value negative; N, E or no letter keep it positive.
            if (sections.Contains("W") || sections.Contains("S")) retDouble *= -1;

            return retDouble;
        }

        public static string[] ParseAngleSections(this string value)
        {
            // The patterns are tried from most to least detailed, because the degrees-only pattern
            // also matches the start of a DMS string.
            const string patternDMS = @"^(?<degrees>0*[0-9]{1,3})(° *| +)(?<minutes>0*[0-9]{1,2})(' *| +)(?<seconds>(0*[0-9]{1,2}((\.|,)[0-9]*)?))"""+ "? *(?<direction>[EWNS]?)";
            // Only the last field of each pattern may have a fractional part; decimal minutes end
            // the match here.
            const string patternDM = @"^(?<degrees>0*[0-9]{1,3})(° *| +)(?<minutes>(0*[0-9]{1,2}((\.|,)[0-9]*)?))'? *(?<direction>[EWNS]?)";
            const string patternD = @"^(?<degrees>(0*[0-9]{1,3}((\.|,)[0-9]*)?))°? *(?<direction>[EWNS]?)";

            Match m;
            string[] returned = null;

            // Regex.Match throws on a null value, before any pattern is tried.
            if ((m = Regex.Match(value, patternDMS)).Success)
            {
                // The array length tells which format matched; ParseAngle relies on the direction
                // being the last element.
                returned = new string[4];
                returned[0] = m.Groups["degrees"].Value;
                returned[1] = m.Groups["minutes"].Value;
                returned[2] = m.Groups["seconds"].Value;
                returned[3] = m.Groups["direction"].Value;
            }
            else if ((m = Regex.Match(value, patternDM)).Success)
            {
                returned = new string[3];
                returned[0] = m.Groups["degrees"].Value;
                returned[1] = m.Groups["minutes"].Value;
                returned[2] = m.Groups["direction"].Value;
            }
            else if ((m = Regex.Match(value, patternD)).Success)
            {
                returned = new string[2];
                returned[0] = m.Groups["degrees"].Value;
                returned[1] = m.Groups["direction"].Value;
            }
            else
            {
                // An unmatched string throws here instead of returning an empty array.
                throw new ArgumentException("The argument value is not in valid coordinate format: " + value);
            }

            return returned;
        }

        public static void ParseDistanceSections(this string value, out string numberSection, out string unitsSection)
        {
            // Every part of the pattern is optional, so it always matches and a string with no
            // leading number gives an empty number section. The character class also takes '|' as
            // a separator.
            const string pattern = @"^(?<distance>[0-9]*[.|,]*[0-9]*)(?<units>[\s]{0,99}\w*)";
            numberSection = "";
            unitsSection = null;
            Match m;

            if ((m = Regex.Match(value, pattern)).Success)
            {
                numberSection = m.Groups["distance"].Value;
                unitsSection = m.Groups["units"].Value;
                // Leading whitespace is captured with the units, so "12 km" gives "km".
                // unitsSection stays null only when the match fails, which this pattern does not
                // allow.
                if (!string.IsNullOrEmpty(unitsSection)) unitsSection = unitsSection.Trim();
            }
        }

        public static double ParseDistance(this string value, out string units)
        {
            string number;

            value.ParseDistanceSections(out number, out units);
            // An empty number section returns NaN, for example " km", or a lone "." that
            // ParseDouble cannot read.
            if (string.IsNullOrEmpty(number)) return double.NaN;
            else return number.ParseDouble(double.NaN);
        }

        #endregion parsers

        #region Query methods

        /// <summary>
        /// Returns a value indicating whether the first string contains a specified System.String object.
        /// </summary>
        /// <param name="source">The query.</param>
        /// <param name="toCheck">The string to seek.</param>
        /// <returns>true if the value parameter occurs within this string; otherwise, false.</returns>
        public static bool ContainsIgnoreCase(this string source, string toCheck)
        {
            // The match is ordinal and ignores case; a null toCheck throws. An empty toCheck
            // always returns true.
            return source.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        #endregion Query methods
    }
}
