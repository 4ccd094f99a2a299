/*
 * Key and value pair used as a message payload. Both are set once in the constructor and exposed
 * read-only; the value may be null, as in the "miss" message.
 */
namespace Zenritix.Unity
{
    public class KeyValuesUpdate
    {
        string _Key;
        object _Values;

        public KeyValuesUpdate(string key, object valueObj)
        {
            _Key = key;
            _Values = valueObj;
        }

        public string Key
        {
            get
            {
                return _Key;
            }
        }

        public object Values
        {
            get
            {
                return _Values;
            }
        }
    }
}
