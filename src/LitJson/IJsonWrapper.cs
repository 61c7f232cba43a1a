/*
 * JsonType names the kinds of value a JSON node can hold, plus None. IJsonWrapper adds to the list
 * and ordered-dictionary interfaces: type checks, typed getters and setters, a type switch and
 * JSON output. One node can therefore act as an array or an object as well as a scalar.
 */
using System;
using System.Collections;
using System.Collections.Specialized;


namespace LitJson
{
    public enum JsonType
    {
        None,

        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean,
        Float
    }

    public interface IJsonWrapper : IList, IOrderedDictionary
    {
        bool IsArray { get; }
        bool IsBoolean { get; }
        bool IsDouble { get; }
        bool IsInt { get; }
        bool IsLong { get; }
        bool IsObject { get; }
        bool IsString { get; }
        bool IsFloat { get; }

        bool GetBoolean ();
        double GetDouble ();
        int GetInt ();
        JsonType GetJsonType ();
        long GetLong ();
        string GetString ();
        float GetFloat();

        void SetBoolean (bool val);
        void SetDouble (double val);
        void SetInt (int val);
        void SetJsonType (JsonType type);
        void SetLong (long val);
        void SetString (string val);
        void SetFloat(float val);

        string ToJson ();
        void ToJson (JsonWriter writer);
    }
}
