/*
 * Converts between streams and text. Read decodes a stream line by line into one string. Write
 * encodes a string and writes it in pieces of at most 75 bytes, then flushes. The overloads
 * without an encoding argument use GB2312 in both directions, and neither method closes the stream
 * it is given.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Ralrotix.Utility.Files
{
    public static class StreamTranslator
    {
        public static string Read( Stream stream )
        {
            return Read( stream, System.Text.Encoding.GetEncoding( "GB2312" ) );
        }


        public static string Read( Stream stream, System.Text.Encoding encoding )
        {
            if ( !stream.CanRead )
                throw new Exception( "You cannot read data from this stream." );


            StringBuilder txtResponse = new StringBuilder();
            StreamReader reader = new StreamReader( stream, encoding );
            // Peek returns -1 at end of stream, so the loop stops after the last line. ReadLine
            // drops each line ending (\r\n, \n or \r) and a single \n is appended instead, so
            // "a\r\nb" reads as "a\nb\n". A trailing \n is added even when the source had none.
            while ( reader.Peek() >= 0 )
            {
                txtResponse.Append( reader.ReadLine() );
                txtResponse.Append( "\n" );
            }

            return txtResponse.ToString();
        }

        /// <summary>
        /// 默认 写  GB2312 编码
        /// </summary>
        /// <param name="netStream"></param>
        /// <param name="txtCommand"></param>
        public static void Write( Stream netStream, string txtCommand )
        {
            Write( netStream, txtCommand, System.Text.Encoding.GetEncoding( "GB2312" ) );
        }

        /// <summary>
        /// 自定义编码格式 编码写
        /// </summary>
        /// <param name="netStream"></param>
        /// <param name="txtCommand"></param>
        /// <param name="encoding"> GB2312 </param>
        public static void Write( Stream netStream, string txtCommand, System.Text.Encoding encoding )
        {
            if ( !netStream.CanWrite )
                throw new Exception( "You cannot write data to this stream." );

            byte[] bytCommand = encoding.GetBytes( txtCommand );
            int i_Offset = 0;
            int i_Length = bytCommand.Length;
            int l_BatchCounter = 0;
            int l_BatchSize = 75;
            int l_BatchSize_Temp = l_BatchSize;
            //如果大于75进行分割流
            if ( i_Length > l_BatchSize )
            {
                //判断是不是整数。如果不是多加一次.
                if ( ( ( i_Length / l_BatchSize ) * l_BatchSize ) < i_Length )
                {
                    // A remainder needs one more batch: 160 bytes gives 160 / 75 = 2, and 2 * 75 =
                    // 150 < 160, so 3 batches. Exactly 150 bytes gives 2.
                    l_BatchCounter = ( i_Length / l_BatchSize ) + 1;
                }
                else
                {
                    l_BatchCounter = i_Length / l_BatchSize;
                }
                //分割流发送.
                for ( int x = 0; x < l_BatchCounter; x++ )
                {
                    i_Offset = x * l_BatchSize;
                    //是最后一次发送
                    if ( x == l_BatchCounter - 1 )
                    {
                        // The last batch takes only what is left: for 160 bytes the offsets are 0,
                        // 75 and 150, and the last length is 160 - 150 = 10.
                        l_BatchSize_Temp = i_Length - ( x * l_BatchSize );
                    }
                    netStream.Write( bytCommand, i_Offset, l_BatchSize_Temp );
                }
            }
            else
            {
                netStream.Write( bytCommand, 0, bytCommand.Length );
            }
            netStream.Flush();
        }
    }
}
