/*
 * Reads and edits single nodes of an XML config file addressed by dotted keys. Each method loads
 * the whole file with XmlResolver set to null, so external resources are not fetched, turns the
 * key into an XPath by joining its dot-separated parts with slashes, and runs SelectSingleNode
 * from the document; the editing methods then save the file back to the same path. Failures, from
 * a missing file to an invalid path, are caught and returned as false or an empty string.
 * KnSplitString is separate and splits name:value text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace KnVersion
{
    /// <summary>
    /// 对exe.config文件进行存取
    /// </summary>
    public static class KnXmlFileAdjust
    {
        ///<summary>
        /// 修改指定节点
        /// </summary>
        /// <param name="xmlPath">eg:d:/setup.exe.config</param>
        /// <param name="key">eg:config.list.s1.sta</param>
        /// <param name="value">new value</param>
        public static bool KnUpdateNode(string xmlPath, string key, string value)
        {
            try
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlPath);
                var keyList = key.Split('.');
                if (keyList.Count() == 0)
                    return false;

                var nodePath = string.Empty;
                // For example "config.list.s1" builds "config/list/s1/", and the Remove below
                // drops the trailing slash.
                keyList.ToList().ForEach(i => nodePath += i + "/");
                nodePath = nodePath.Remove(nodePath.Length - 1, 1);

                // The path is relative to the document node, so the first part must be the root
                // element's name; when several nodes share the path, only the first is changed.
                var node = doc.SelectSingleNode(nodePath);
                if (node == null)
                    return false;

                // Setting InnerText replaces any child elements of the node with a single text
                // value.
                node.InnerText = value;

                // The file is rewritten only after the node was found; a missing node leaves it
                // untouched and returns false.
                doc.Save(xmlPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        ///<summary>
        /// 添加指定节点
        /// </summary>
        /// <param name="xmlPath">eg:d:/setup.exe.config</param>
        /// <param name="parentKey">eg:config.list.s1.sta</param>
        /// <param name="nodeName">node name</param>
        /// <param name="value">new value</param>
        public static bool KnAddNode(string xmlPath, string parentKey, string nodeName, string value)
        {
            try
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlPath);
                var keyList = parentKey.Split('.');
                if (keyList.Count() == 0)
                    return false;

                var nodePath = string.Empty;
                keyList.ToList().ForEach(i => nodePath += i + "/");
                nodePath = nodePath.Remove(nodePath.Length - 1, 1);

                var node = doc.SelectSingleNode(nodePath);
                if (node == null)
                    return false;

                // The new element goes after the parent's existing children even if one with the
                // same name exists, so repeated calls add duplicates.
                var element = doc.CreateElement(nodeName);
                element.InnerText = value;
                node.AppendChild(element);

                doc.Save(xmlPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        ///<summary>
        /// 删除指定节点
        /// </summary>
        /// <param name="xmlPath">eg:d:/setup.exe.config</param>
        /// <param name="parentKey">eg:config.list.s1.sta</param>
        /// <param name="nodeName">要删除节点名</param>
        public static bool KnRemoveNode(string xmlPath, string parentKey, string nodeName)
        {
            try
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlPath);
                var keyList = parentKey.Split('.');
                if (keyList.Count() == 0)
                    return false;

                var nodePath = string.Empty;
                keyList.ToList().ForEach(i => nodePath += i + "/");
                nodePath = nodePath.Remove(nodePath.Length - 1, 1);

                var node = doc.SelectSingleNode(nodePath);
                if (node == null)
                    return false;

                // nodeName is itself evaluated as an XPath relative to the parent; only the first
                // match is removed, and a missing child still saves the file and returns true.
                var removeNode = node.SelectSingleNode(nodeName);
                if (removeNode != null)
                    node.RemoveChild(removeNode);

                doc.Save(xmlPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        ///<summary>
        /// 获取指定节点
        /// </summary>
        /// <param name="xmlPath">eg:d:/setup.exe.config</param>
        /// <param name="key">eg:config.list.s1.sta</param>
        /// <returns></returns>
        public static string KnGetNode(string xmlPath, string key)
        {
            try
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlPath);
                var keyList = key.Split('.');
                if (keyList.Count() == 0)
                    return string.Empty;

                var nodePath = string.Empty;
                keyList.ToList().ForEach(i => nodePath += i + "/");
                nodePath = nodePath.Remove(nodePath.Length - 1, 1);

                var node = doc.SelectSingleNode(nodePath);
                if (node == null)
                    return string.Empty;

                // InnerText joins all descendant text, so a node with child elements returns their
                // text run together; an empty node and a missing one both give an empty string,
                // which VerifyVersion treats as a config error.
                return node.InnerText;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Splits text such as main:1234 into key main and value 1234; text with no colon or with
        /// more than one, e.g. a:b:c, returns false with both outputs left empty.
        /// </summary>
        public static bool KnSplitString(string src, ref string key, ref string value)
        {
            key = string.Empty;
            value = string.Empty;

            var keyList = src.Split(':');
            if (keyList.Count() != 2)
                return false;

            key = keyList[0];
            value = keyList[1];
            return true;
        }
    }
}
