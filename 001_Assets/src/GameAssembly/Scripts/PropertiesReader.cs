/*
 * Parses text of key and value lines, split by a chosen separator, into a string dictionary. Typed
 * getters fall back to a given default and SetString and Write change and save the pairs. Load and
 * LoadFormFile create a reader and run Parse. For each line, Parse skips blank, comment and
 * lone-brace lines, splits at the first unquoted separator and unquotes both sides.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class PropertiesReader
{
    /// <summary>
    /// Keys are case-sensitive, and a key that appears again replaces the earlier value.
    /// </summary>
    Dictionary<string, string> m_Properties = new Dictionary<string, string>();
    char m_Separator = ':';

    /// <summary>
    /// Returns the live dictionary, so changes made through it show in the getters and in Write.
    /// </summary>
    public Dictionary<string, string> AllProperties
    {
        get { return m_Properties; }
    }

    public PropertiesReader(char separator)
    {
        m_Separator = separator;
    }

    public static PropertiesReader Load(string text, char separator)
    {
        // Null text gives a null reader; empty text gives a reader with no properties.
        if (text == null)
        {
            return null;
        }
        PropertiesReader reader = new PropertiesReader(separator);
        reader.Parse(text);
        return reader;
    }

    // Null when the file is missing or unreadable.
    public static PropertiesReader LoadFormFile(string path, char separator)
    {
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            return null;
        }
        try
        {
            return Load(File.ReadAllText(path), separator);
        }
        catch (Exception e)
        {
            // The error is only logged; the caller just gets null.
            Debug.LogErrorFormat("PropertiesReader: unable to read {0}: {1}", path, e.Message);
            return null;
        }
    }

    void Parse(string text)
    {
        using (StringReader sr = new StringReader(text))
        {
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                line = line.Trim();
                // Skipping braces and comment lines lets a flat JSON-like object parse: with ':'
                // as separator, the line "name": "abc", yields name = abc.
                if (line.Length == 0 || line[0] == '#' || line.StartsWith("//") || line == "{" || line == "}")
                {
                    continue;
                }
                int sep = IndexOfSeparator(line);
                // Lines with no separator, or with one as their first character (an empty key),
                // are dropped.
                if (sep <= 0)
                {
                    continue;
                }
                string key = Unquote(line.Substring(0, sep));
                string value = Unquote(line.Substring(sep + 1));
                // A key made only of quotes unquotes to empty and is dropped.
                if (key.Length > 0)
                {
                    m_Properties[key] = value;
                }
            }
        }
    }

    // The first separator outside a quoted key.
    int IndexOfSeparator(string line)
    {
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (c == '"')
            {
                // Each quote toggles the quoted state; with ':' as separator, "a:b": 1 splits at
                // index 5, so the key becomes a:b and the value 1.
                quoted = !quoted;
            }
            else if (c == m_Separator && !quoted)
            {
                return i;
            }
        }
        // -1 means the line has no separator outside quotes.
        return -1;
    }

    static string Unquote(string s)
    {
        s = s.Trim();
        // Only one trailing comma is removed, and this happens before unquoting, so "v", becomes
        // v.
        if (s.EndsWith(","))
        {
            s = s.Substring(0, s.Length - 1).TrimEnd();
        }
        // Only one outer pair of quotes is removed; inner quotes stay, and a lone quote character
        // is left as it is.
        if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
        {
            s = s.Substring(1, s.Length - 2);
        }
        return s;
    }

    public string GetString(string key, string defaultValue)
    {
        string value;
        if (m_Properties.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public int GetInt(string key, int defaultValue)
    {
        string value;
        int result;
        // Parsed with the invariant culture: "-12" gives -12, while "12.0" or a missing key gives
        // defaultValue.
        if (m_Properties.TryGetValue(key, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        return defaultValue;
    }

    public float GetFloat(string key, float defaultValue)
    {
        string value;
        float result;
        // With the invariant culture, "1.5" parses but "1,5" does not and gives defaultValue.
        if (m_Properties.TryGetValue(key, out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        return defaultValue;
    }

    // true/false, yes/no or a number (non-zero is true).
    public bool GetBool(string key, bool defaultValue)
    {
        string value;
        if (!m_Properties.TryGetValue(key, out value))
        {
            return defaultValue;
        }
        // Matching ignores case, so "Yes" is true, "2" is true, "0" is false and "on" gives
        // defaultValue.
        value = value.Trim().ToLowerInvariant();
        if (value == "true" || value == "yes")
        {
            return true;
        }
        if (value == "false" || value == "no")
        {
            return false;
        }
        int number;
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
        {
            return number != 0;
        }
        return defaultValue;
    }

    public void SetString(string key, string value)
    {
        // Null is stored as an empty string.
        m_Properties[key] = value ?? string.Empty;
    }

    // Writes the pairs back as "key<separator>value" lines.
    public bool Write(string path)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var kv in m_Properties)
        {
            // Pairs are written without quotes and in the dictionary's enumeration order; the
            // comments and braces that Parse skipped are not kept.
            sb.Append(kv.Key).Append(m_Separator).Append(kv.Value).Append('\n');
        }
        try
        {
            string dir = Path.GetDirectoryName(path);
            // A bare file name has no directory part, so a directory is created only when the path
            // names one.
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(path, sb.ToString());
            return true;
        }
        catch (Exception e)
        {
            // Failure is logged and reported as false.
            Debug.LogErrorFormat("PropertiesReader: unable to write {0}: {1}", path, e.Message);
            return false;
        }
    }
}
