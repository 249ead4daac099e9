// Stand-in for the SimpleJSON library (no registry serves it): a small working JSON reader and
// writer with the members the game's scripts call.
//
// Behaviour the callers rely on:
// - Indexing a missing key (or indexing a node that is not an object) gives a "missing" node. It
//   compares equal to null, reads as ""/0/false, has Count 0 and no children, and ToString() gives
//   "". Assigning through it (node["a"]["b"] = x) creates the missing objects.
// - A JSON null value also compares equal to null and reads as ""/0/false, but writes as null.
// - AsArray never gives null: a node that is not an array gives a new, empty, detached array.
// - Parse gives null for null, blank or malformed text.
// - ToString() writes compact JSON. Characters outside printable ASCII are written as \uXXXX, so
//   the text survives an ASCII encoding unchanged.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        internal virtual bool IsNullLike => false;

        public virtual JSONNode this[string key]
        {
            // A node that is neither an object nor an array gives a missing node for any key here.
            // SimpleJSON's base indexer gives null.
            get { return new JSONLazyCreator(this, key); }
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONLazyCreator(null, null); }
            set { }
        }

        public virtual string Value => ToString();

        public virtual int Count => 0;

        public virtual IEnumerable<JSONNode> Children => Enumerable.Empty<JSONNode>();

        public virtual void Add(string key, JSONNode item)
        {
        }

        public virtual void Add(JSONNode item)
        {
        }

        public int AsInt
        {
            get
            {
                string text = Value;
                int i;
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                    return i;
                double d;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return (int)d;
                return 0;
            }
        }

        public double AsDouble
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
            }
        }

        public float AsFloat => (float)AsDouble;

        public bool AsBool
        {
            get
            {
                bool b;
                if (bool.TryParse(Value, out b))
                    return b;
                return AsDouble != 0.0;
            }
        }

        /// <summary>
        /// SimpleJSON casts with `as`, so there a node that is not an array gives null rather than
        /// a new array.
        /// </summary>
        public virtual JSONArray AsArray => new JSONArray();

        /// <summary>
        /// A node that is not an object gives a new, empty, detached object here. SimpleJSON casts
        /// with `as` and gives null.
        /// </summary>
        public virtual JSONClass AsObject => new JSONClass();

        internal abstract void Write(StringBuilder sb);

        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        public static JSONNode Parse(string text) => JSONParser.Parse(text);

        public static implicit operator JSONNode(string s) => s == null ? JSONData.CreateNull() : new JSONData(s);

        public static implicit operator string(JSONNode node) => node == null ? null : node.Value;

        public static implicit operator JSONNode(int i) => new JSONData(i);

        public static implicit operator JSONNode(float f) => new JSONData(f);

        public static implicit operator JSONNode(double d) => new JSONData(d);

        public static implicit operator JSONNode(bool b) => new JSONData(b);

        // A missing node or a JSON null equals null; a node equals a string with the same Value;
        // otherwise two nodes are equal only if they are the same object.
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            bool aNull = a is null || a.IsNullLike;
            if (b is null)
                return aNull;
            if (b is JSONNode other)
                return aNull && other.IsNullLike;
            if (b is string s)
                return !(a is null) && a.Value == s;
            return false;
        }

        public static bool operator !=(JSONNode a, object b) => !(a == b);

        public override bool Equals(object obj) => this == obj;

        public override int GetHashCode() => base.GetHashCode();

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20 || c > 0x7E)
                            sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        else
                            sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) => JSONNode.Parse(text);
    }

    /// <summary>
    /// A JSON object. Keys keep the order they were first added in.
    /// </summary>
    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                return key != null && items.TryGetValue(key, out node) ? node : new JSONLazyCreator(this, key);
            }
            set { items[key] = value ?? JSONData.CreateNull(); }
        }

        public override int Count => items.Count;

        public override IEnumerable<JSONNode> Children => items.Values.ToList();

        public override JSONClass AsObject => this;

        public override void Add(string key, JSONNode item)
        {
            this[key] = item;
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() => items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (var pair in items)
            {
                if (!first)
                    sb.Append(',');
                first = false;
                WriteString(sb, pair.Key);
                sb.Append(':');
                pair.Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        private readonly List<JSONNode> items = new List<JSONNode>();

        /// <summary>
        /// Reading outside the array gives a missing node; writing outside it appends.
        /// </summary>
        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : new JSONLazyCreator(null, null); }
            set
            {
                if (index >= 0 && index < items.Count)
                    items[index] = value ?? JSONData.CreateNull();
                else
                    Add(value);
            }
        }

        public override int Count => items.Count;

        public override IEnumerable<JSONNode> Children => items.ToList();

        public override JSONArray AsArray => this;

        public override void Add(JSONNode item)
        {
            items.Add(item ?? JSONData.CreateNull());
        }

        public override void Add(string key, JSONNode item)
        {
            Add(item);
        }

        public IEnumerator<JSONNode> GetEnumerator() => items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                items[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    /// <summary>
    /// A string, number, boolean or null. Numbers keep their text, so they write back unchanged.
    /// </summary>
    public class JSONData : JSONNode
    {
        private enum Kind { String, Number, Bool, Null }

        private readonly string text;
        private readonly Kind kind;

        private JSONData(string text, Kind kind)
        {
            this.text = text;
            this.kind = kind;
        }

        public JSONData(string value) : this(value ?? "", value == null ? Kind.Null : Kind.String)
        {
        }

        public JSONData(int value) : this(value.ToString(CultureInfo.InvariantCulture), Kind.Number)
        {
        }

        public JSONData(float value)
            : this(value.ToString("R", CultureInfo.InvariantCulture), float.IsFinite(value) ? Kind.Number : Kind.String)
        {
        }

        public JSONData(double value)
            : this(value.ToString("R", CultureInfo.InvariantCulture), double.IsFinite(value) ? Kind.Number : Kind.String)
        {
        }

        public JSONData(bool value) : this(value ? "true" : "false", Kind.Bool)
        {
        }

        internal static JSONData CreateNull() => new JSONData("", Kind.Null);

        internal static JSONData CreateNumber(string text) => new JSONData(text, Kind.Number);

        internal override bool IsNullLike => kind == Kind.Null;

        public override string Value => text;

        internal override void Write(StringBuilder sb)
        {
            switch (kind)
            {
                case Kind.String: WriteString(sb, text); break;
                case Kind.Null: sb.Append("null"); break;
                default: sb.Append(text); break;
            }
        }
    }

    /// <summary>
    /// What indexing gives for a key or index that is not there. It stands for null until something
    /// is assigned through it; then it creates an object under its parent and forwards to it.
    /// </summary>
    internal sealed class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode parent;
        private readonly string key;
        private JSONNode created;

        internal JSONLazyCreator(JSONNode parent, string key)
        {
            this.parent = parent;
            this.key = key;
        }

        private JSONNode Create(JSONNode node)
        {
            if (created == null)
            {
                created = node;
                if (parent != null && key != null)
                    parent[key] = node;
            }
            return created;
        }

        internal override bool IsNullLike => created == null;

        public override JSONNode this[string key]
        {
            get { return created != null ? created[key] : new JSONLazyCreator(this, key); }
            set { Create(new JSONClass())[key] = value; }
        }

        public override JSONNode this[int index]
        {
            get { return created != null ? created[index] : new JSONLazyCreator(null, null); }
            set { Create(new JSONArray())[index] = value; }
        }

        public override string Value => created != null ? created.Value : "";

        public override int Count => created != null ? created.Count : 0;

        public override IEnumerable<JSONNode> Children => created != null ? created.Children : Enumerable.Empty<JSONNode>();

        public override JSONArray AsArray => created != null ? created.AsArray : new JSONArray();

        public override JSONClass AsObject => created != null ? created.AsObject : new JSONClass();

        public override void Add(string key, JSONNode item)
        {
            Create(new JSONClass()).Add(key, item);
        }

        public override void Add(JSONNode item)
        {
            Create(new JSONArray()).Add(item);
        }

        internal override void Write(StringBuilder sb)
        {
            if (created != null)
                created.Write(sb);
            else
                sb.Append("null");
        }

        public override string ToString() => created != null ? created.ToString() : "";
    }

    /// <summary>
    /// Strict recursive-descent reader for RFC 8259 JSON text.
    /// </summary>
    internal sealed class JSONParser
    {
        private const int MaxDepth = 512;

        private readonly string text;
        private int pos;
        private int depth;

        private JSONParser(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Here, malformed text gives null. SimpleJSON's own parser is looser: it accepts some
        /// malformed text and throws an exception on other malformed text.
        /// </summary>
        internal static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            try
            {
                var parser = new JSONParser(text);
                JSONNode node = parser.ReadValue();
                parser.SkipWhitespace();
                return parser.pos == text.Length ? node : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static FormatException Error() => new FormatException("Malformed JSON");

        private void SkipWhitespace()
        {
            while (pos < text.Length && (text[pos] == ' ' || text[pos] == '\t' || text[pos] == '\n' || text[pos] == '\r'))
                pos++;
        }

        private char Peek()
        {
            SkipWhitespace();
            if (pos >= text.Length)
                throw Error();
            return text[pos];
        }

        private void Expect(char c)
        {
            if (Peek() != c)
                throw Error();
            pos++;
        }

        private JSONNode ReadValue()
        {
            char c = Peek();
            switch (c)
            {
                case '{': return ReadObject();
                case '[': return ReadArray();
                case '"': return new JSONData(ReadString());
                case 't': ReadWord("true"); return new JSONData(true);
                case 'f': ReadWord("false"); return new JSONData(false);
                case 'n': ReadWord("null"); return JSONData.CreateNull();
                default:
                    if (c == '-' || (c >= '0' && c <= '9'))
                        return ReadNumber();
                    throw Error();
            }
        }

        private JSONNode ReadObject()
        {
            if (++depth > MaxDepth)
                throw Error();
            var obj = new JSONClass();
            Expect('{');
            if (Peek() == '}')
            {
                pos++;
            }
            else
            {
                while (true)
                {
                    if (Peek() != '"')
                        throw Error();
                    string key = ReadString();
                    Expect(':');
                    obj[key] = ReadValue();
                    if (Peek() == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect('}');
                    break;
                }
            }
            depth--;
            return obj;
        }

        private JSONNode ReadArray()
        {
            if (++depth > MaxDepth)
                throw Error();
            var array = new JSONArray();
            Expect('[');
            if (Peek() == ']')
            {
                pos++;
            }
            else
            {
                while (true)
                {
                    array.Add(ReadValue());
                    if (Peek() == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(']');
                    break;
                }
            }
            depth--;
            return array;
        }

        private string ReadString()
        {
            pos++; // opening quote
            var sb = new StringBuilder();
            while (true)
            {
                if (pos >= text.Length)
                    throw Error();
                char c = text[pos++];
                if (c == '"')
                    return sb.ToString();
                if (c < 0x20)
                    throw Error();
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= text.Length)
                    throw Error();
                char e = text[pos++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (pos + 4 > text.Length
                            || !int.TryParse(text.AsSpan(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                            throw Error();
                        sb.Append((char)code);
                        pos += 4;
                        break;
                    default:
                        throw Error();
                }
            }
        }

        private void ReadWord(string word)
        {
            if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
                throw Error();
            pos += word.Length;
        }

        private JSONNode ReadNumber()
        {
            int start = pos;
            if (text[pos] == '-')
                pos++;
            if (pos < text.Length && text[pos] == '0')
                pos++;
            else if (ReadDigits() == 0)
                throw Error();
            if (pos < text.Length && text[pos] == '.')
            {
                pos++;
                if (ReadDigits() == 0)
                    throw Error();
            }
            if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
            {
                pos++;
                if (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
                    pos++;
                if (ReadDigits() == 0)
                    throw Error();
            }
            return JSONData.CreateNumber(text.Substring(start, pos - start));
        }

        private int ReadDigits()
        {
            int start = pos;
            while (pos < text.Length && text[pos] >= '0' && text[pos] <= '9')
                pos++;
            return pos - start;
        }
    }
}
