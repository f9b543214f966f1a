/*
 * Parses a subset of YAML into DataObject trees and writes such trees back out. Parsing is
 * recursive descent over a static cursor: Parse sets strYaml, Pos and Line, and every helper then
 * moves them forward, so the helpers only work after Parse has reset them. _ParseYaml splits the
 * input at "---" lines. _ParseElement handles indentation-based mappings and "- " lists,
 * _ParseValueElement decides what follows a key or dash, the _ParseJSON methods read inline {} and
 * [] collections, and _ParseStringBlock folds plain scalars over several lines. Stringify emits
 * the same layout, with two spaces per level under a leading "---" line.
 */
using System;
using System.Text;

namespace Calrefen {
	class YAML {

		/// <summary>
		/// One indentation level when writing; the parser accepts any number of spaces as
		/// indentation.
		/// </summary>
		static string INDENT_STRING = "  ";

		#region parse
		/// <summary>
		/// Input text, the read position as a character offset into it, and the number of line
		/// breaks consumed so far; Line and Pos go into every YAMLException.
		/// </summary>
		static string strYaml;
		static int Pos;
		static int Line;

		static bool _isFileEndPos(int pos) {
			if (pos >= strYaml.Length)
				return true;
			return false;
		}

		static bool _CheckCharPos(int pos, char expected) {
			if (!_isFileEndPos(pos) && strYaml[pos] == expected)
				return true;
			return false;
		}

		static bool _isFileEnd() { return _isFileEndPos(Pos); }

		/// <summary>
		/// A line counts as empty when it holds only spaces, or spaces followed by a '#' comment.
		/// </summary>
		static bool _isEmptyLinePos(int pos) {
			if (_isFileEnd())
				return false;
			int whitespaces = _GetWhiteSpacesPos(pos);

			if (_isLineEndPos(pos + whitespaces)
				|| _CheckCharPos(pos + whitespaces, '#'))
				return true;
			return false;
		}

		static bool _isEmptyLine(int offset = 0) {
			if (_isFileEnd())
				return false;
			int whitespaces = _GetWhiteSpacesPos(Pos + offset);

			if (_isLineEndPos(Pos + offset + whitespaces)
				|| _CheckCharPos(Pos + offset + whitespaces, '#'))
				return true;
			return false;
		}


		/// <summary>
		/// Skips one line break, either "\r\n" (two characters) or "\n"; a lone '\r' is not a
		/// break, so pos comes back unchanged.
		/// </summary>
		static int _SkipLineEndPos(int pos) {
			if (_isLongLineEndPos(pos))
				pos++;
			if (_isShortLineEndPos(pos))
				pos++;
			return pos;
		}

		/// <summary>
		/// Returns false at end of input or mid-line without changing Line; only real line breaks
		/// advance the line counter.
		/// </summary>
		static bool _SkipLineEnd() {
			int newpos = _SkipLineEndPos(Pos);

			if (newpos > Pos) {
				Pos = newpos;
				Line++;
				return true;
			}

			return false;
		}

		static int _SkipLinePos(int pos) {
			while (!_isLineEndPos(pos))
				pos++;
			return _SkipLineEndPos(pos);
		}

		/// <summary>
		/// Returns false when this was the last line and it had no break; _SkipEmptyLines relies on
		/// that to stop at end of input.
		/// </summary>
		static bool _SkipLine() {
			while (!_isLineEnd())
				Pos++;
			return _SkipLineEnd();
		}

		static int _SkipEmptyLines() { //Count empty lines
			int count = 0;
			while (_isEmptyLine()) {
				if (!_SkipLine())//finish if there is no linebreak
					break;
				count++;
			}
			return count;
		}

		/// <summary>
		/// Only the three characters at the cursor are checked, so "----" also counts as a
		/// separator.
		/// </summary>
		static bool _isNewSection(int offset = 0) {
			if (_CheckCharPos(Pos, '-')
				&& _CheckCharPos(Pos + 1, '-')
				&& _CheckCharPos(Pos + 2, '-'))
				return true;
			return false;
		}

		static bool _isShortLineEndPos(int pos) {
			return _CheckCharPos(pos, '\n');
		}

		static bool _isLongLineEndPos(int pos) {
			return _CheckCharPos(pos, '\r')
				&& _CheckCharPos(pos + 1, '\n');
		}

		static bool _isLineEndPos(int pos) {
			return _isFileEndPos(pos)
				|| _isShortLineEndPos(pos)
				|| _isLongLineEndPos(pos);
		}

		static int _GetCharacterCountPos(int pos, char c) {
			int l = 0;
			while (_CheckCharPos(pos + l, c))
				l++;
			return l;
		}

		static int _GetWhiteSpacesPos(int pos) { return _GetCharacterCountPos(pos, ' '); }

		static int _GetCommentSkipPos(int pos) {
			int whitespaces = _GetWhiteSpacesPos(pos);

			if (_CheckCharPos(pos, '#')) {
				pos += whitespaces;//move to hash #
				while (!_isLineEndPos(pos))//go to line end
					pos++;
			}
			return pos;
		}

		static bool _isLineEnd() { return _isLineEndPos(Pos); }
		static bool _CheckChar(char expected, int offset = 0) { return _CheckCharPos(Pos + offset, expected); }
		static int _GetWhiteSpaces(int offset = 0) { return _GetWhiteSpacesPos(Pos + offset); }


		/// <summary>
		/// Leaves Pos on the line break after the comment, not past it, so the caller still sees
		/// the line end.
		/// </summary>
		static bool _SkipComment() {
			// Skip comments.
			int whitespaces = 0;
			while (_CheckCharPos(Pos + whitespaces, ' '))
				whitespaces++;

			if (_CheckCharPos(Pos + whitespaces, '#')) {
				Pos += whitespaces;
				while (!_isLineEnd())
					Pos++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Skips only spaces, not tabs, then any comment that follows them.
		/// </summary>
		static void _SkipWhiteSpaces() {
			while (_CheckChar(' '))
				Pos++;

			if (_CheckChar('#'))
				_SkipComment();
		}

		/// <summary>
		/// Reads a key up to ':', '#' or the line end and trims it, leaving Pos on the ':' that the
		/// caller steps over; e.g. "  name: x" gives "name".
		/// </summary>
		static string _GetKeyValue() {
			string strResult;
			_SkipWhiteSpaces();
			StringBuilder sb = new StringBuilder();
			while (!_isLineEnd() && !_CheckChar(':') && !_CheckChar('#'))
				sb.Append(strYaml[Pos++]);
			strResult = sb.ToString().Trim();
			return strResult;
		}

		/// <summary>
		/// A quoted value runs to the next '"', even across lines, and keeps '#' as text, so a
		/// quoted a # b stays a # b. An unquoted value stops at '#' or the line end, so a # b gives
		/// a. No escape sequences are handled.
		/// </summary>
		static string _GetValue() {
			StringBuilder sb = new StringBuilder();
			_SkipWhiteSpaces();
			if (_CheckChar('"')) {
				Pos++;
				while (!_isFileEnd() && !_CheckChar('"'))
					sb.Append(strYaml[Pos++]);
				if (!_CheckChar('"'))
					throw new YAMLException("Missing closing quotation", Line, Pos);
				Pos++;
			} else
				while (!_isLineEnd() && !_CheckChar('#'))
					sb.Append(strYaml[Pos++]);
			return sb.ToString().Trim();
		}

		/// <summary>
		/// Reads one bare token inside a flow collection; quotes get no special treatment and stay
		/// part of the text.
		/// </summary>
		static string _ParseJSONString() {
			StringBuilder sb = new StringBuilder();
			while (!_isLineEnd() && !_CheckChar(',') && !_CheckChar(':') && !_CheckChar('{') && !_CheckChar('}') && !_CheckChar('[') && !_CheckChar(']'))
				sb.Append(strYaml[Pos++]);
			return sb.ToString().Trim();
		}

		static DataObject _ParseJSONValue() {
			return new DataObject(_ParseJSONString());
		}

		/// <summary>
		/// Pairs are read only while the line continues, and once a line break ends the loop the
		/// closing '}' must come next. A new pair therefore cannot start on the following line. A
		/// line break directly after '}' is consumed.
		/// </summary>
		static DataObject _ParseJSONObject() {
			if (_CheckChar('{'))//remove opening sign
				Pos++;
			DataObject jsonobject = new DataObject();
			while (!_isLineEnd() && !_CheckChar('}')) {
				string stringvalue = _ParseJSONString();
				if (!_CheckChar(':'))
					throw new YAMLException("Invalid JSON syntax", Line, Pos);
				Pos++;
				DataObject element = _ParseJSONElement();
				jsonobject.SetProperty(element, stringvalue);
				_SkipJSONWhiteSpaces();
				if (!_CheckChar(',') && !_CheckChar('}'))
					throw new YAMLException("Did Not Find Expected '}' or ','", Line, Pos);
				if (_CheckChar(','))
					Pos++;
			}
			_SkipJSONWhiteSpaces();
			if (!_CheckChar('}'))
				throw new YAMLException("Did Not Find Expected '}' or ','", Line, Pos);
			Pos++;//remove closing sign
			if (_isLineEnd())
				_SkipLineEnd();
			return jsonobject;
		}

		/// <summary>
		/// Elements may span lines, because _ParseJSONElement skips line breaks before each one,
		/// and a comma placed directly before ']' is accepted. E.g. "[1, [2, 3]]" gives the value 1
		/// followed by a nested array.
		/// </summary>
		static DataObject _ParseJSONArray() {
			if (_CheckChar('['))//remove opening sign
				Pos++;
			DataObject jsonarray = new DataObject();
			while (!_isFileEnd() && !_CheckChar(']')) {
				DataObject element = _ParseJSONElement();
				jsonarray.Add(element);
				_SkipJSONWhiteSpaces();
				if (!_CheckChar(',') && !_CheckChar(']'))
					throw new YAMLException("Did Not Find Expected ']' or ','", Line, Pos);
				if (_CheckChar(','))
					Pos++;
			}
			_SkipJSONWhiteSpaces();
			if (!_CheckChar(']'))
				throw new YAMLException("Did Not Find Expected ']' or ','", Line, Pos);
			Pos++;//remove closing sign
			if (_isLineEnd())
				_SkipLineEnd();
			return jsonarray;
		}

		/// <summary>
		/// Skips spaces, comments and whole line breaks, so flow collections can continue on
		/// following lines.
		/// </summary>
		static void _SkipJSONWhiteSpaces() {
			_SkipWhiteSpaces();
			while (!_isFileEnd() && _isLineEnd()) {
				_SkipLine();
				_SkipWhiteSpaces();
			}
		}

		static DataObject _ParseJSONElement() {
			_SkipJSONWhiteSpaces();
			if (_CheckChar('{'))
				return _ParseJSONObject();
			else if (_CheckChar('['))
				return _ParseJSONArray();
			return _ParseJSONValue();
		}

		/// <summary>
		/// A dash is a list marker only when a space follows it, so "-5" is read as a plain value.
		/// </summary>
		static bool _isListItem(int offset = 0) {
			if (_CheckChar('-', offset)
				&& _CheckChar(' ', offset + 1))
				return true;
			return false;
		}
		static bool _isKeyMappingItem(int offset = 0) {
			int whitespace = _GetWhiteSpaces(offset);
			for (int i = 0; !_isLineEndPos(Pos + offset + whitespace + i) && !_CheckCharPos(Pos + offset + whitespace + i, '#'); i++)
				if (_CheckCharPos(Pos + offset + whitespace + i, ':')
					&& (_CheckCharPos(Pos + offset + whitespace + i + 1, ' ')
					 || _CheckCharPos(Pos + offset + whitespace + i + 1, '#')
					 || _isLineEndPos(Pos + offset + whitespace + i + 1))
					)
					return true;
			return false;
		}

		static bool _isJSONItem(int offset = 0) {
			int whitespaces = _GetWhiteSpaces(offset);
			if (_CheckCharPos(Pos + offset + whitespaces, '{') || _CheckCharPos(Pos + offset + whitespaces, '['))
				return true;
			return false;
		}

		static int _SkipEmptyLinesPos(int pos) { //Count empty lines
			int newpos;
			while (_isEmptyLinePos(pos)) {
				newpos = _SkipLinePos(pos);
				if (newpos == pos)//finish if there is no linebreak
					break;
				pos = newpos;
			}
			return pos;
		}

		/// <summary>
		/// Indentation of the next non-empty line, measured without moving Pos.
		/// </summary>
		static int _GetDepthOfLine() {
			return _GetWhiteSpacesPos(_SkipEmptyLinesPos(Pos));
		}

		/// <summary>
		/// An empty rest of line means a nested block whose lines must be indented more than depth.
		/// '{' or '[' starts a flow collection. Another "key: " on the same line continues a
		/// mapping at depth. Anything else is a scalar whose continuation lines need deeper
		/// indentation.
		/// </summary>
		static DataObject _ParseValueElement(int depth = 0) {
			_SkipWhiteSpaces();
			if (_isLineEnd()) {
				_SkipLineEnd();
				return _ParseElement(depth + 1);
			}
			if (_isJSONItem())
				return _ParseJSONElement();
			if (_isKeyMappingItem())
				return _ParseElement(depth);
			return new DataObject(_ParseStringBlock(depth + 1));
		}

		/// <summary>
		/// Collects the lines of one mapping or list. It returns at end of input, at "---", or when
		/// a line starting a new line is indented less than depth. The first entry found at a line
		/// start fixes depth to its indentation, and mappings and lists may not mix at one level.
		/// </summary>
		static DataObject _ParseElement(int depth = 0) {
			DataObject current = new DataObject();

			while (!_isFileEnd()) {
				_SkipEmptyLines();

				//Stop after file ends or a new sections begins
				if (_isFileEnd() || _isNewSection())
					break;

				int offset = _GetWhiteSpaces();
				// Pos is off a line start only when a key or dash was already consumed on this
				// line, as with the "a: 1" in "- a: 1".
				bool newline = Pos == 0 || _isLineEndPos(Pos - 1);
				if (newline && offset < depth)
					break;

				if (newline && current.Size == 0)
					depth = offset;//registers the deepest level on the first key

				if (_isListItem(offset)) {
					if (offset > depth) //parent
						throw new YAMLException("Unexpected '-' Indicator", Line, Pos);
					if (current.Type == DataObjectType.Object)
						throw new YAMLException("Did Not Find Expected Key", Line, Pos);

					// Skips the indentation and the "- ". The value gets depth+2, so a mapping
					// begun after the dash continues on lines aligned with it, e.g. "- a: 1"
					// followed by "  b: 2".
					Pos += offset + 2; //skip '-' and ' ' 
					DataObject value = _ParseValueElement(depth + 2);
					current.Add(value);
				} else if (_isKeyMappingItem(offset)) {//Key Mapping is only allowed if the level is validated (no child element) or topmost
					if (offset > depth) //parent
						throw new YAMLException("Mapping Values Are Not Allowed In This Context", Line, Pos);

					if (current.Type == DataObjectType.Array)
						throw new YAMLException("Did Not Find Expected '-' Indicator", Line, Pos);

					// _GetKeyValue skips the indentation itself, so Pos needs no offset step here.
					string strKey = _GetKeyValue();
					Pos++;//skip double dot
					DataObject obj = _ParseValueElement(depth);

					current.SetProperty(strKey, obj);
				} else if (_isJSONItem(offset)) {
					// A flow collection stands for the whole element and ends this loop.
					Pos += offset;
					return _ParseJSONElement();
				} else {
					if (current.Type == DataObjectType.Object)
						throw new YAMLException("Did Not Find Expected Key", Line, Pos);
					if (current.Type == DataObjectType.Array)
						throw new YAMLException("Did Not Find Expected '-' Indicator", Line, Pos);

					return new DataObject(_ParseStringBlock(depth));
				}
			}
			return current;
		}

		/// <summary>
		/// Turns n blank lines into n '\n' characters inside a folded scalar.
		/// </summary>
		static string _ParseStringEmptyLines(int emptylines) {
			StringBuilder sb = new StringBuilder();
			if (emptylines > 0)
				for (int i = 0; i < emptylines; i++)
					sb.Append('\n');
			return sb.ToString();
		}

		/// <summary>
		/// Keeps the first line's value and joins each following line that is at least depth deep
		/// with one space; each blank line between them becomes a '\n'. E.g. "a", "  b", "", "  c"
		/// read at depth 1 give "a b\nc".
		/// </summary>
		static string _ParseStringBlock(int depth = 0) {
			StringBuilder valuestring = new StringBuilder();
			bool firstline = true;

			if (!_isEmptyLine()) {//if not empty
				valuestring.Append(_GetValue());
				_SkipWhiteSpaces();
				// Only a comment may follow the value on its first line; any other text, e.g.
				// after a closing quote, fails.
				if (!_isLineEnd())//Skip to end of line
					throw new YAMLException("Failed parsing value", Line, Pos);
				_SkipLine();
				firstline = false;
			} else
				_SkipEmptyLines();

			// Continues while the next non-empty line is deep enough; a "---" line ends the
			// scalar.
			while (!_isFileEnd() && (_GetDepthOfLine() >= depth || _isEmptyLine())) {
				int linesskipped = _SkipEmptyLines();//Skip to next non empty line and count empty lines in between
				if (_isFileEnd() || _isNewSection() || _GetDepthOfLine() < depth)
					break;

				if (linesskipped > 0)
					valuestring.Append(_ParseStringEmptyLines(linesskipped));
				else if (!firstline)
					valuestring.Append(' ');

				valuestring.Append(_GetValue());
				_SkipLine();
				firstline = false;
			}
			return valuestring.ToString();
		}

		/// <summary>
		/// Each "---" starts a document parsed at the indentation of its first non-empty line. Text
		/// before any "---" is read at depth 0 as one plain scalar, so "a: 1" without a leading
		/// "---" comes back as a string. One document is returned unwrapped, several as an array,
		/// and empty input as an empty DataObject.
		/// </summary>
		static DataObject _ParseYaml() {
			DataObject yamldoc = new DataObject();

			while (!_isFileEnd()) {
				_SkipEmptyLines();
				if (_isFileEnd())
					break;
				if (_isNewSection()) {
					_SkipLine();
					DataObject item = _ParseElement(_GetDepthOfLine());
					if (item == null)
						throw new YAMLException("Parsing element failed", Line, Pos);
					yamldoc.Add(item);
				} else {//no document beginning
					DataObject item = new DataObject(_ParseStringBlock());  //start on lower level
					yamldoc.Add(item);
				}
			}
			if (yamldoc.Size == 1)
				return yamldoc[0];
			return yamldoc;
		}

		public static DataObject Parse(string yamlstring) {
			strYaml = yamlstring;
			Pos = 0;
			Line = 0;
			return _ParseYaml();
		}
		#endregion

		#region stringify
		static string _StringifyPrefix(int depth) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < depth; i++)
				sb.Append(INDENT_STRING);
			return sb.ToString();
		}

		/// <summary>
		/// isFirst drops the indentation of the first key when an object follows "- " on the same
		/// line.
		/// </summary>
		static string _Stringify(DataObject obj, int depth, bool isFirst = false) {
			StringBuilder sb = new StringBuilder();
			if (obj.Type == DataObjectType.Object) {
				bool firstline = true;
				foreach (var item in obj.Properties) {
					if (!firstline)
						sb.Append(Environment.NewLine);

					if (!isFirst)
						sb.Append(_StringifyPrefix(depth));
					sb.Append(item.Key);
					sb.Append(": ");
					if (item.Value.Type == DataObjectType.Value) {
						sb.Append(item.Value.Value);
					} else {
						sb.Append(Environment.NewLine);
						sb.Append(_Stringify(item.Value, depth + 1));
					}
					isFirst = false;
					firstline = false;
				}
			} else if (obj.Type == DataObjectType.Array) {
				bool firstline = true;
				foreach (var item in obj.Elements) {
					if (!firstline)
						sb.Append(Environment.NewLine);

					// "- " follows depth indent levels. An object item starts on the same line and
					// its later keys get depth+1 levels, lining up under the first key as in "- a:
					// 1" then "  b: 2". A nested array moves to the next line two levels deeper.
					sb.Append(_StringifyPrefix(depth));
					sb.Append("- ");
					if (item.Type == DataObjectType.Value) {
						sb.Append(item.Value);
					} else if (item.Type == DataObjectType.Array) {
						sb.Append(Environment.NewLine);
						sb.Append(_Stringify(item, depth + 2));
					} else {
						sb.Append(_Stringify(item, depth + 1, true));
					}

					firstline = false;
				}
			} else if (obj.Type == DataObjectType.Value) {
				sb.Append(obj.Value);
			} else if (obj.Type != DataObjectType.Null && !String.IsNullOrEmpty(obj.Value)) {
				sb.Append(obj.Value);
			}

			return sb.ToString();
		}

		/// <summary>
		/// A single value is returned bare without the "---" header, which Parse reads back as a
		/// plain scalar.
		/// </summary>
		public static string Stringify(DataObject obj) {
			if (obj.Type == DataObjectType.Value)
				return obj.Value;
			StringBuilder sb = new StringBuilder();
			sb.Append("---" + Environment.NewLine);
			sb.Append(_Stringify(obj, 0));
			return sb.ToString();
		}
		#endregion
	}
}
