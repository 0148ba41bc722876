// A small replacement for the outside right-to-left text shaper (RTLService.RTL): it reorders the
// right-to-left runs of a text for display and keeps left-to-right runs (Latin, digits) whole.
// Letter shaping and line wrapping are the renderer's, which is not here.
using System.Collections.Generic;
using System.Text;

namespace RTLService
{
    public class RTL
    {
        public enum NumberFormat
        {
            ASCII,
            European,
        }

        public static string GetText(string input)
        {
            return GetText(input, NumberFormat.ASCII, false, 0);
        }

        /// <summary>Right-to-left runs are reversed; the order of the runs is reversed too unless
        /// the text is left-to-right (isLtrText). A text with no right-to-left letter is kept.</summary>
        public static string GetText(string input, NumberFormat numberFormat, bool isLtrText, int wordWrapBias)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }
            List<string> runs = new List<string>();
            bool anyRtl = false;
            int start = 0;
            for (int i = 1; i <= input.Length; i++)
            {
                if (i == input.Length || IsRtl(input[i]) != IsRtl(input[start]))
                {
                    string run = input.Substring(start, i - start);
                    if (IsRtl(input[start]))
                    {
                        char[] chars = run.ToCharArray();
                        System.Array.Reverse(chars);
                        run = new string(chars);
                        anyRtl = true;
                    }
                    runs.Add(run);
                    start = i;
                }
            }
            if (!anyRtl)
            {
                return input;
            }
            if (!isLtrText)
            {
                runs.Reverse();
            }
            StringBuilder sb = new StringBuilder();
            foreach (string run in runs)
            {
                sb.Append(run);
            }
            return sb.ToString();
        }

        static bool IsRtl(char c)
        {
            return c >= '\u0590' && c <= '\u08FF' || c >= '\uFB1D' && c <= '\uFEFC';
        }
    }
}
