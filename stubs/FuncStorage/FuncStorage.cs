// Stand-in for the FuncStorage COM server, which can't be had here: PY and WB give, for each Chinese
// character of a text, the first letter of its pinyin or of its wubi86 code, read from Debian's rime
// tables (rime-data-luna-pinyin, rime-data-wubi); any other character stays as it is.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace FuncStorage
{
    [ComVisible(true)]
    [ProgId("FuncStorage.FuncStorage")]
    public class FuncStorage
    {
        static readonly Dictionary<char, char> pinyin = Load("/usr/share/rime-data/luna_pinyin.dict.yaml");
        static readonly Dictionary<char, char> wubi = Load("/usr/share/rime-data/wubi86.dict.yaml");

        public string PY(string text)
        {
            return Initials(text, pinyin);
        }

        public string WB(string text)
        {
            return Initials(text, wubi);
        }

        static string Initials(string text, Dictionary<char, char> table)
        {
            StringBuilder initials = new StringBuilder();
            foreach (char c in text)
            {
                char initial;
                initials.Append(table.TryGetValue(c, out initial) ? initial : c);
            }
            return initials.ToString();
        }

        /// <summary>Reads `字<TAB>code[<TAB>weight]` lines; of a character's codes the heaviest wins.</summary>
        static Dictionary<char, char> Load(string path)
        {
            Dictionary<char, char> initials = new Dictionary<char, char>();
            Dictionary<char, double> weights = new Dictionary<char, double>();
            foreach (string line in File.ReadLines(path))
            {
                string[] fields = line.Split('\t');
                if (fields.Length < 2 || fields[0].Length != 1 || fields[1].Length == 0)
                    continue;
                double weight = 0, kept;
                if (fields.Length > 2)
                    double.TryParse(fields[2].TrimEnd('%'), NumberStyles.Float, CultureInfo.InvariantCulture, out weight);
                char c = fields[0][0];
                if (!weights.TryGetValue(c, out kept) || weight > kept)
                {
                    initials[c] = fields[1][0];
                    weights[c] = weight;
                }
            }
            return initials;
        }
    }
}
