/*
 * Declares product data holders: an empty KnSetProduct class, a string-keyed dictionary of
 * ProductShortcut entries pairing a product name with a shortcut, and a string-keyed dictionary of
 * ProductDefaultVolum entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    /// <summary>
    /// KnSetProduct
    /// </summary>
    public class KnSetProduct
    {

    }

    /// <summary>
    /// 代码前缀实体
    /// </summary>
    [Serializable]
    public class ProductShortcuts
    {
        /// <summary>
        /// Keys use the default string comparer, so they are case-sensitive; Add with a duplicate
        /// or null key throws, while the indexer overwrites an existing key.
        /// </summary>
        public Dictionary<string, ProductShortcut> DictionProductShortcut = new Dictionary<string, ProductShortcut>();
    }

    /// <summary>
    /// 代码前缀实体
    /// </summary>
    [Serializable]
    public class ProductShortcut
    {
        public string ProductName { get; set; }

        public string Shortcut { get; set; }

    }

    /// <summary>
    /// 品种默认手数实体
    /// </summary>
    [Serializable]
    public class ProductDefaultVolums
    {
        public Dictionary<string, ProductDefaultVolum> DictionaryProductDefaultVolum = new Dictionary<string, ProductDefaultVolum>();
    }
}
