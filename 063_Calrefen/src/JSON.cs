/*
 * Converts JSON text into DataObject trees and back. Parse loads the text into static fields
 * shared by the private helpers, then recursive descent starts at _ParseElement. That method
 * dispatches on the next significant character to _ParseObject, _ParseArray, _ParseString or
 * _ParseValue. Each helper advances the shared Pos as it consumes characters, and syntax errors
 * are raised as JSONException carrying Line and Pos. Stringify walks a tree back to compact text,
 * quoting leaves through _Enqoute, and PrettyPrintJson reformats JSON text by tracking quotes and
 * nesting depth.
 */
namespace Calrefen {
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;

    // http://www.json.org/

    using System;
    using System.Text;
    using System.Collections.Generic;

    public class JSON
    {
        //Handwritten parser
        private static string strJson;
        /// <summary>
        /// Parser state is static and reset only by Parse, so one parse must finish before another
        /// starts; Pos is the index of the next unread character of strJson.
        /// </summary>
        private static int Pos;
        private static int Line;

        /// <summary>
        /// Skips spaces, tabs, line breaks and "//" comments, which run up to the next '\n' or
        /// '\r'. A single '/' not followed by another stops the skipping and is left for the
        /// caller.
        /// </summary>
        private static void _SkipWhitespaces()
        {
            bool linecomment = false;
            while (Pos < strJson.Length &&
             (strJson[Pos] == ' ' || strJson[Pos] == '\n' || strJson[Pos] == '\r' || strJson[Pos] == '\t' || linecomment || strJson[Pos] == '/'))
            {
                if (linecomment == false && strJson[Pos] == '/')
                {
                    if (strJson[Pos + 1] != '/')
                        break;
                    // Pos++ moves onto the second '/', and the shared Pos++ below steps past it.
                    linecomment = true;
                    Pos++;
                }
                if (linecomment == true)
                {
                    if (strJson[Pos] == '\n' || strJson[Pos] == '\r')
                        linecomment = false;
                }
                if (strJson[Pos] == '\n') Line++;
                Pos++;
            }
        }

        /// <summary>
        /// Peeks at the next significant character without consuming it; callers advance Pos
        /// themselves once they accept it.
        /// </summary>
        private static char _NextSymbol()
        {
            _SkipWhitespaces();
            if (Pos >= strJson.Length) throw new JSONException("Unexpected file end", Line, Pos);
            return strJson[Pos];
        }

        /// <summary>
        /// Consumes the opening quote when present, then reads up to the closing quote, which is
        /// consumed too; reaching the end of the text first throws.
        /// </summary>
        private static string _ParseString()
        {
            if (_NextSymbol() == '\"') Pos++;

            StringBuilder strBuilder = new StringBuilder();
            while (Pos < strJson.Length)
            {
                if (strJson[Pos] == '\"')
                {
                    Pos++;
                    return strBuilder.ToString();
                }
                if (strJson[Pos] == '\\')
                {
                    // Each recognised escape consumes two characters, or six for "\u". An unrecognised one keeps
                    // the backslash and moves one character, so "\x" yields both characters
                    // unchanged.
                    if (strJson[Pos + 1] == 'n') { Pos += 2; strBuilder.Append('\n'); }
                    else if (strJson[Pos + 1] == 'r') { Pos += 2; strBuilder.Append('\r'); }
                    else if (strJson[Pos + 1] == 't') { Pos += 2; strBuilder.Append('\t'); }
                    else if (strJson[Pos + 1] == 'b') { Pos += 2; strBuilder.Append('\b'); }
                    else if (strJson[Pos + 1] == 'f') { Pos += 2; strBuilder.Append('\f'); }
                    else if (strJson[Pos + 1] == 'u') { strBuilder.Append((char)Convert.ToInt32(strJson.Substring(Pos + 2, 4), 16)); Pos += 6; }
                    else if (strJson[Pos + 1] == '\\') { Pos += 2; strBuilder.Append('\\'); }
                    else if (strJson[Pos + 1] == '\"') { Pos += 2; strBuilder.Append('\"'); }
                    else strBuilder.Append(strJson[Pos++]);
                }
                else strBuilder.Append(strJson[Pos++]);
            }
            throw new JSONException("String parsing", Line, Pos);
        }

        /// <summary>
        /// Reads a bare word up to ',', ']', '}', a newline or the end of input, and the terminator stays unread.
        /// Trailing spaces and '\r' before it remain part of the word.
        /// </summary>
        private static DataObject _ParseValue()
        {
            StringBuilder strBuilder = new StringBuilder();
            while (Pos <= strJson.Length)
            {
                if (Pos == strJson.Length || strJson[Pos] == ',' || strJson[Pos] == ']' || strJson[Pos] == '}' || strJson[Pos] == '\n')
                {
                    string word = strBuilder.ToString();
                    DataObject jval = new DataObject();
                    // An empty word, as after the comma in "[1,]", becomes an empty-string Value;
                    // the checks below keep it, because "" is neither a keyword nor a number.
                    if (String.IsNullOrEmpty(word))
                    {
                        jval = new DataObject("");
                    }
                    // Keywords match in three casings, and null gives an Unknown node. A word that
                    // is neither a keyword nor a number, such as abc, also stays Unknown. Spaces
                    // kept at the end of a word don't stop the number conversions, which accept
                    // surrounding whitespace.
                    if (word == "null" || word == "Null" || word == "NULL") jval = new DataObject();
                    else if (word == "true" || word == "True" || word == "TRUE") jval = new DataObject(true);
                    else if (word == "false" || word == "False" || word == "FALSE") jval = new DataObject(false);
                    else
                    {
                        // An int is tried first so "42" is stored as an integer; "4.2" or anything
                        // outside Int32 falls through to double. Both conversions use the invariant
                        // culture.
                        try { jval = new DataObject(Convert.ToInt32(word, CultureInfo.InvariantCulture)); }
                        catch
                        {
                            try { jval = new DataObject(Convert.ToDouble(word, CultureInfo.InvariantCulture)); }
                            catch { }
                        }
                    }
                    return jval;
                }
                strBuilder.Append(strJson[Pos++]);
            }
            throw new JSONException("Value parsing", Line, Pos);
        }

        /// <summary>
        /// Consumes the separator after a list item: ',' means another item follows, endc closes
        /// the list, and anything else throws, with Pos already past the offending character.
        /// </summary>
        private static bool _NextListStep(char endc, string errmsg)
        {
            char nc = _NextSymbol(); Pos++;
            if (nc == ',') return true;
            if (nc == endc) return false;

            throw new JSONException(errmsg, Line, Pos);
        }

        /// <summary>
        /// "[]" gives an Array with no elements.
        /// </summary>
        private static DataObject _ParseArray()
        {
            // The opening bracket is consumed only if present; _ParseElement has already seen it.
            if (_NextSymbol() == '[') Pos++;
            DataObject jval = new DataObject(DataObjectType.Array);
            if (_NextSymbol() == ']') { Pos++; return jval; }

            do
            {
                // Elements are appended in text order, so the Array's positions match the input.
                DataObject obj = _ParseElement();
                jval.Add(obj);
            } while (_NextListStep(']', "Array parsing"));

            return jval;
        }

        /// <summary>
        /// Same shape as arrays: "{}" gives an Object with no properties.
        /// </summary>
        private static DataObject _ParseObject()
        {
            if (_NextSymbol() == '{') Pos++;
            DataObject jval = new DataObject(DataObjectType.Object);
            if (_NextSymbol() == '}') { Pos++; return jval; }

            do
            {
                string name = _ParseString();

                if (_NextSymbol() != ':') throw new JSONException("Object property parsing", Line, Pos);
                Pos++;

                DataObject obj = _ParseElement();

                // Names go through SetProperty's dotted-path handling: a repeated name overwrites
                // the earlier value, and a name such as "a.b" is stored as nested Objects a and b.
                jval.SetProperty(name, obj);
            } while (_NextListStep('}', "Object parsing"));

            return jval;
        }

        /// <summary>
        /// Anything other than '{', '[' or '"' is read as a bare word, so quoted text always
        /// becomes a string Value, while numbers and keywords come from _ParseValue.
        /// </summary>
        private static DataObject _ParseElement()
        {
            char nc = _NextSymbol();
            if (nc == '{') return _ParseObject();
            if (nc == '[') return _ParseArray();
            if (nc == '\"') return new DataObject(_ParseString());
            return _ParseValue();
        }

        // Public methods

        /// <summary>
        /// Parse a json string to it's data object structure model
        /// </summary>
        /// <param name="jsonstring">The input json string to be parsed.</param>
        /// <returns>The DataObject from the parsed json string. Throws exception if parsing fails.</returns>
        public static DataObject Parse(string jsonstring)
        {
            strJson = jsonstring;
            Pos = 0;
            Line = 0;
            // Only the first element is read; any text after it is left unread without error.
            return _ParseElement();
        }

        private static string _Enqoute(string s)
        {
            if (s == null || s.Length == 0)
            {
                return "\"\"";
            }
            char c;
            int i;
            int len = s.Length;
            StringBuilder sb = new StringBuilder(len + 4);
            String t;

            sb.Append('"');
            for (i = 0; i < len; i += 1)
            {
                c = s[i];
                if ((c == '\\') || (c == '"'))
                {
                    sb.Append('\\');
                    sb.Append(c);
                }
                else if (c == '\0')
                {
                    sb.Append("\\0");
                }
                else if (c == '\b')
                    sb.Append("\\b");
                else if (c == '\t')
                    sb.Append("\\t");
                else if (c == '\n')
                    sb.Append("\\n");
                else if (c == '\f')
                    sb.Append("\\f");
                else if (c == '\r')
                    sb.Append("\\r");
                else
                {
                    if (c < ' ')
                    {
                        // Padding with "000" and keeping the last four digits gives a fixed width:
                        // 0x1F gives "0001F" and then "001F".
                        t = "000" + ((int)c).ToString("X");
                        sb.Append("\\u" + t.Substring(t.Length - 4));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                }
            }
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Convert a DataObject to a json string
        /// </summary>
        /// <param name="obj">The input DataObject to be stringified</param>
        /// <returns>The json string of the input obj</returns>
        public static string Stringify(DataObject obj)
        {
            StringBuilder strOut = new StringBuilder();
            if (obj.Type == DataObjectType.Object)
            {
                strOut.Append('{');
                bool first = true;
                // Object keys are written between quotes as stored, and each value recurses
                // through Stringify.
                foreach (KeyValuePair<string, DataObject> key_value in obj.Properties)
                {
                    if (!first) strOut.Append(',');
                    strOut.Append('\"');
                    strOut.Append(key_value.Key);
                    strOut.Append('\"');
                    strOut.Append(':');
                    strOut.Append(Stringify(key_value.Value));
                    first = false;
                }
                strOut.Append('}');
            }
            // This chain is separate from the Object check above; for an Object its last branch
            // appends the Object's Value, which is null and adds nothing.
            if (obj.Type == DataObjectType.Array)
            {
                strOut.Append('[');
                for (int i = 0; i < obj.Size; i++)
                {
                    if (i > 0) strOut.Append(',');
                    // Append(object) calls DataObject.ToString, which recurses into Stringify for
                    // the element.
                    strOut.Append(obj.GetElement(i));
                }
                strOut.Append(']');
            }
            else if (obj.Type == DataObjectType.Value)
            {
                // Every leaf is quoted, so numbers and bools come out as strings: a parsed 42
                // gives "42" and true gives "True", which GetValueInt and GetValueBool still read
                // back.
                strOut.Append(_Enqoute(obj.Value));
            }
            else if (obj.Type != DataObjectType.Unknown)
            {
                strOut.Append(obj.Value);
            }
            return strOut.ToString();
        }

        /// <summary>
        /// Pretty prints a json string by inserting new line and indenting
        /// </summary>
        /// <param name="json">The input json string to be pretty printed.</param>
        /// <returns>The pretty printed json string.</returns>
        public static string PrettyPrintJson(string json)
        {
            // Depth of open brackets; each level indents two spaces.
            int identation = 0;
            // Unescaped quotes seen so far. An odd count means the current character is inside a
            // string, where structural characters are copied unchanged.
            int quotecount = 0;
            var result = new StringBuilder();

            bool escape = false;
            foreach (var ch in json)
            {
                // escaped means the previous character was a backslash that escapes this one; a
                // backslash that is itself escaped clears the flag, so after a doubled backslash
                // the next quote still counts.
                bool escaped = escape;
                escape = ch == '\\' && !escaped;

                switch (ch)
                {
                    case '\"':
                        if (!escaped) quotecount++;
                        result.Append(ch);
                        break;

                    case ':':
                        result.Append(ch);
                        if (quotecount % 2 == 0) result.Append(' ');
                        break;

                    case ',':
                        if (quotecount % 2 == 0)
                        {
                            result
                                .Append(ch)
                                .Append(Environment.NewLine)
                                .Append(new string(' ', identation * 2));
                        }
                        else result.Append(ch);
                        break;

                    case '[':
                    case '{':
                        if (quotecount % 2 == 1) { result.Append(ch); break; }
                        // Openers start a new line one level deeper, and closers step back a level
                        // before being written, so {"a":[1,2]} prints as {, "a": [, 1,, 2, ], } on
                        // successive lines indented 0, 2, 4, 4, 2 and 0 spaces.
                        result
                            .Append(ch)
                            .Append(Environment.NewLine)
                            .Append(new string(' ', ++identation * 2));
                        break;

                    case ']':
                    case '}':
                        if (quotecount % 2 == 1) { result.Append(ch); break; }
                        result
                            .Append(Environment.NewLine)
                            .Append(new string(' ', --identation * 2))
                            .Append(ch);
                        break;

                    default:
                        // Other characters, including any whitespace already in the input, are
                        // copied, so input that is already indented keeps its old spacing as well.
                        result.Append(ch);
                        break;
                }
            }
            return result.ToString();
        }
    }
}
