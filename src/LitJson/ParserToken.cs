/*
 * Grammar symbols for the parser; numbering starts just above the largest char value, so no symbol
 * equals a character code.
 */
using System;


namespace LitJson
{
    internal enum ParserToken
    {
        None = System.Char.MaxValue + 1,
        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,

        Text,
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,

        End,

        Epsilon
    }

}
