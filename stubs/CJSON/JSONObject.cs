// Stand-in for the third-party CJSON library's JSONObject (a Unity JSON library that no package
// registry serves), with only the members the game calls. It builds an object or an array, prints it
// as compact JSON text and reads such text back (parsed by System.Text.Json). Numbers are floats,
// written and read in the invariant culture. A field that is not there reads as null.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace CJSON
{
    public class JSONObject
    {
        public enum Type
        {
            NULL,
            STRING,
            NUMBER,
            OBJECT,
            ARRAY,
            BOOL
        }

        // The values of an array, or of an object's fields (their names are in mKeys, same order).
        public List<JSONObject> list = new List<JSONObject>();
        public float n;
        public bool b;

        private Type mType;
        private List<string> mKeys = new List<string>();
        private string mStr;

        public JSONObject()
        {
        }

        public JSONObject(Type pType)
        {
            mType = pType;
        }

        public JSONObject(string pText)
        {
            using (JsonDocument lDocument = JsonDocument.Parse(pText))
            {
                Read(lDocument.RootElement);
            }
        }

        public JSONObject this[int pIndex]
        {
            get { return list[pIndex]; }
        }

        public void AddField(string pName, string pValue)
        {
            JSONObject lValue = new JSONObject(Type.STRING);
            lValue.mStr = pValue;
            AddField(pName, lValue);
        }

        public void AddField(string pName, int pValue)
        {
            AddField(pName, (float)pValue);
        }

        public void AddField(string pName, float pValue)
        {
            JSONObject lValue = new JSONObject(Type.NUMBER);
            lValue.n = pValue;
            AddField(pName, lValue);
        }

        public void AddField(string pName, bool pValue)
        {
            JSONObject lValue = new JSONObject(Type.BOOL);
            lValue.b = pValue;
            AddField(pName, lValue);
        }

        // An empty JSONObject becomes an array with its first Add.
        public void Add(JSONObject pValue)
        {
            if (mType == Type.NULL)
                mType = Type.ARRAY;
            list.Add(pValue);
        }

        public JSONObject GetField(string pName)
        {
            int lIndex = mKeys.IndexOf(pName);
            return lIndex < 0 ? null : list[lIndex];
        }

        public string print()
        {
            StringBuilder lText = new StringBuilder();
            Print(lText);
            return lText.ToString();
        }

        // A string reads as its bare value; anything else as its JSON text.
        public override string ToString()
        {
            // Unlike the CJSON library, whose ToString prints a string value in quotes like its
            // other JSON text, this stub returns a string's characters unquoted and unescaped.
            return mType == Type.STRING ? mStr : print();
        }

        // An empty JSONObject becomes an object with its first field.
        private void AddField(string pName, JSONObject pValue)
        {
            if (mType == Type.NULL)
                mType = Type.OBJECT;
            mKeys.Add(pName);
            list.Add(pValue);
        }

        private void Print(StringBuilder pText)
        {
            switch (mType)
            {
                case Type.STRING:
                    AppendString(pText, mStr);
                    break;
                case Type.NUMBER:
                    pText.Append(n.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case Type.BOOL:
                    pText.Append(b ? "true" : "false");
                    break;
                case Type.OBJECT:
                    pText.Append('{');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0)
                            pText.Append(',');
                        AppendString(pText, mKeys[i]);
                        pText.Append(':');
                        list[i].Print(pText);
                    }
                    pText.Append('}');
                    break;
                case Type.ARRAY:
                    pText.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0)
                            pText.Append(',');
                        list[i].Print(pText);
                    }
                    pText.Append(']');
                    break;
                default:
                    pText.Append("null");
                    break;
            }
        }

        private static void AppendString(StringBuilder pText, string pValue)
        {
            pText.Append('"').Append(JsonEncodedText.Encode(pValue, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString()).Append('"');
        }

        private void Read(JsonElement pElement)
        {
            switch (pElement.ValueKind)
            {
                case JsonValueKind.String:
                    mType = Type.STRING;
                    mStr = pElement.GetString();
                    break;
                case JsonValueKind.Number:
                    mType = Type.NUMBER;
                    n = pElement.GetSingle();
                    break;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    mType = Type.BOOL;
                    b = pElement.GetBoolean();
                    break;
                case JsonValueKind.Object:
                    mType = Type.OBJECT;
                    foreach (JsonProperty lProperty in pElement.EnumerateObject())
                    {
                        JSONObject lValue = new JSONObject();
                        lValue.Read(lProperty.Value);
                        mKeys.Add(lProperty.Name);
                        list.Add(lValue);
                    }
                    break;
                case JsonValueKind.Array:
                    mType = Type.ARRAY;
                    foreach (JsonElement lItem in pElement.EnumerateArray())
                    {
                        JSONObject lValue = new JSONObject();
                        lValue.Read(lItem);
                        list.Add(lValue);
                    }
                    break;
            }
        }
    }
}
