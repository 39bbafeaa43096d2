/*
 * A generic Dictionary that XmlSerializer can write and read through IXmlSerializable. Each entry
 * becomes an item element that holds a key element and a value element. These are filled by one
 * XmlSerializer for TKey and one for TValue. WriteXml writes only the items and leaves the
 * surrounding element to the caller, while ReadXml also consumes that element's start and end
 * tags. ReadXml expects exactly the layout that WriteXml produces.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace Ralrotix.Utility
{
    /// <summary>
    /// SerializableDictionary 类是用来进行序列化的字典集合类。
    /// </summary>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable {

        #region IXmlSerializable 成员

        public XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// 索引
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public new TValue this[ TKey key ] {
            // Hides the base indexer, so a missing key yields default(TValue), such as null or 0,
            // instead of KeyNotFoundException. This holds only when the variable is typed as
            // SerializableDictionary. Through a Dictionary or IDictionary reference, the throwing
            // base indexer is used.
            get {
                if ( this.ContainsKey( key ) ) {
                    return base[ key ];
                }
                return default( TValue );
            }
            set {
                base[ key ] = value;
            }
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml( XmlReader reader ) {
            XmlSerializer k_serializer = new XmlSerializer( typeof( TKey ) );
            XmlSerializer v_serializer = new XmlSerializer( typeof( TValue ) );
            //空对象不序列化
            // An empty wrapper element is read past too, so the reader stands after it.
            bool isEmpty = reader.IsEmptyElement;
            if ( !reader.Read() || isEmpty )
                return;
            //序列化返回集合
            while ( reader.NodeType != XmlNodeType.EndElement ) {
                reader.ReadStartElement( "item" );

                reader.ReadStartElement( "key" );

                TKey k = ( TKey )k_serializer.Deserialize( reader );

                reader.ReadEndElement();
                reader.ReadStartElement( "value" );

                TValue v = ( TValue )v_serializer.Deserialize( reader );

                reader.ReadEndElement();
                reader.ReadEndElement();


                // Skips whitespace between items so the loop condition sees either the next item
                // or the wrapper's end tag.
                reader.MoveToContent();

                // Add throws ArgumentException on a duplicate key. Entries are added to whatever
                // the dictionary already holds, because it is not cleared first.
                this.Add( k, v );
            }
            reader.ReadEndElement();
        }
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml( XmlWriter writer ) {
            //新建 key类型和value类型序列化类
            XmlSerializer k_serializer = new XmlSerializer(typeof(TKey));
            XmlSerializer v_serializer = new XmlSerializer(typeof(TValue));
            //做xml的书写和序列化
            foreach (TKey key in this.Keys)
            {
                // 开始写元素
                writer.WriteStartElement ( "item" );
                //开始写key起始标签
                writer.WriteStartElement ( "key" );//<key>
                //给key的标签名称赋值
                k_serializer.Serialize(writer, key);//<key>name</key>
                //写入key结束标签
                writer.WriteEndElement();//</key>
                //开始写value标签
                writer.WriteStartElement ( "value" );//<value>
                //赋值给value
                v_serializer.Serialize(writer, this[key]);//<value>张三</value>
                //写入结束标签
                writer.WriteEndElement();//</value>

                //写入元素的结束标签
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
