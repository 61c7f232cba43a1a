/*
 * Non-generic exporter and importer delegates, and a struct describing a member, its kind and its
 * type.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    internal delegate object ImporterFunc(object input);

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }
}
