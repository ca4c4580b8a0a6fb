/*
 * Implements a minimal SNMP client. get hand-assembles a GetRequest or GetNextRequest message in
 * BER, sends it over UDP to port 161, waits up to one second and returns the raw reply buffer,
 * with 255 in its first byte meaning failure. ResponseParser and getnextMIB read that buffer at
 * fixed offsets. They depend on the reply using single-byte lengths and one-byte request id, error
 * status and error index fields. The version byte in m_nVersion is the only state, and callers
 * change it between requests to switch protocol version.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace SnmpLib
{
    /// <summary>
    /// Values are the BER tag bytes ResponseParser switches on; tags not listed here make it return
    /// an empty string.
    /// </summary>
    public enum SNMP_DATATYPE
    {
        INTEGER             = 0X02,
        OCTET_STRING        = 0X04,
        OBJECT_IDENTIFIER   = 0X06,
        COUNTER             = 0X41,
        UNSIGNED            = 0X42,
        TIME_TICKS          = 0X43,
    }

    public enum SNMP_DEVICE_TYPE
    {
        NONE = 0,
        SWNVR,
        IPCAM,
        NVR
    }

    class SNMP
    {
        /// <summary>
        /// Written directly into the message version field, where 0 means SNMPv1 and 1 means
        /// SNMPv2c.
        /// </summary>
        static public byte VER1 = 0x00;
        static public byte VER2 = 0x01;
        static public byte VER3 = 0x02;

        public byte m_nVersion;

        public SNMP(byte nVer)
        {
            m_nVersion = nVer;
        }

        // method : [get | getnext] host community mibstring(dotted notation)
        public byte[] get(string request, string host, string community, string mibstring)
        {
            byte[] buff     = new byte[1024];
            byte[] mibbuff  = new byte[1024];
            int    len;
            int    commSize = community.Length;
            string[] mibdigit; //string tokenizer
            int    mibsize;
            int    mibin_j  = 0;
            int    mibi, i, j, m;
            byte[] comm;
            Socket sock = null;

            // Every component must parse as an integer, so an OID with an empty or non-numeric
            // part makes Convert.ToInt32 throw out of this method before any socket exists.
            mibdigit = mibstring.Split('.');
            mibsize  = mibdigit.Length;

            // Encodes each component base-128 with the high bit set on all but its last byte, and
            // raises mibsize by one per extra byte so it ends equal to the encoded byte count. For
            // 36849 the bytes are 130 (128+2), 159 (128+31) and 113, since 2*16384 + 31*128 + 113
            // = 36849.
            for (m = 0, j = mibsize; m < j; m++)
            {
                mibi = Convert.ToInt32(mibdigit[m]);
                // Three bytes is the most this handles: from 2097152 upward the first byte would
                // exceed 255 and Convert.ToByte throws.
                if (mibi > 16383)
                {
                    mibbuff[mibin_j]     = Convert.ToByte(128 + mibi / 128 / 128);
                    mibbuff[mibin_j + 1] = Convert.ToByte(128 + (mibi / 128 - mibi / 128 / 128 * 128));
                    mibbuff[mibin_j + 2] = Convert.ToByte(mibi - mibi / 128 * 128);
                    mibin_j = mibin_j + 3;
                    mibsize++;
                    mibsize++;
                }
                else
                    if (mibi > 127)
                    {
                        mibbuff[mibin_j]     = Convert.ToByte(128 + mibi / 128);
                        mibbuff[mibin_j + 1] = Convert.ToByte(mibi - mibi / 128 * 128);
                        mibin_j = mibin_j + 2;
                        mibsize++;
                    }
                    else
                    {
                        mibbuff[mibin_j] = Convert.ToByte(mibi);
                        mibin_j++;
                    }
            }
            // len is the total byte count sent, and the first two components collapse into one
            // byte, hence mibsize - 1. For 1.3.6.1.2.1.1.5.0 with community "public": mibsize 9,
            // len = 29 + 6 + 8 = 43, and the outer length written next is 41.
            len = 29 + commSize + mibsize - 1;

            i = 0;
            buff[i++] = 0x30;
            // Each length here is a single byte, so Convert.ToByte throws once a long community or
            // OID pushes one past 255.
            buff[i++] = Convert.ToByte(len - 2);
            buff[i++] = 0x02;
            buff[i++] = 0x01;
            buff[i++] = m_nVersion;
            buff[i++] = 0x04;
            buff[i++] = Convert.ToByte(commSize);
            comm      = Encoding.ASCII.GetBytes(community);

            for (j = 0; j < comm.Length; j++)
                buff[i++] = comm[j];
            // Any request string other than "get" produces a GetNextRequest (0xa1).
            if (request == "get")
                buff[i++] = 0xa0;
            else
                buff[i++] = 0xa1;

            // PDU length: 20 fixed bytes for the request id, both error fields, the wrappers and
            // the NULL, plus the encoded OID; 28 in the example above.
            buff[i++] = Convert.ToByte(20 + mibsize - 1);
            // alter by id
            buff[i++] = 0x02;
            buff[i++] = 0x04;
            buff[i++] = 0x00;
            buff[i++] = 0x00;
            buff[i++] = 0x00;
            buff[i++] = 0x01;
            buff[i++] = 0x02;
            buff[i++] = 0x01;
            buff[i++] = 0x00;
            buff[i++] = 0x02;
            buff[i++] = 0x01;
            buff[i++] = 0x00;
            // Variable-binding list and its single binding, each sized from the OID; 14 and 12 in
            // the example.
            buff[i++] = 0x30;
            buff[i++] = Convert.ToByte(6 + mibsize - 1);
            buff[i++] = 0x30;
            buff[i++] = Convert.ToByte(6 + mibsize - 1 - 2);
            buff[i++] = 0x06;
            buff[i++] = Convert.ToByte(mibsize - 1);

            // 0x2b equals 40*1 + 3, the standard packing of the first two components, so copying
            // resumes at mibbuff index 2; an OID not starting with 1.3 would be sent wrongly.
            buff[i++] = 0x2b;// for 1.3
            for (j = 2; j < mibsize; j++)
                buff[i++] = mibbuff[j];
            // BER NULL as the value placeholder, since a get carries no value.
            buff[i++] = 0x05;
            buff[i++] = 0x00;
            try
            {
                sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Timeout in milliseconds: a silent agent costs one second per request.
                sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);

                // host must be a literal IPv4 address; a name fails IPAddress.Parse and ends in
                // the outer catch as the 255 marker.
                var remoteEP = new IPEndPoint(IPAddress.Parse(host), 161);
                EndPoint ep = remoteEP;
                sock.SendTo(buff, len, SocketFlags.None, remoteEP);
                try
                {
                    // The reply overwrites buff in place, and buff is what the method returns.
                    sock.ReceiveFrom(buff, ref ep);

                    //OK
                }
                catch (SocketException)
                {
                    //Error & Exception.
                    buff[0] = 255;
                }
                //Retry
                sock.SendTo(buff, len, SocketFlags.None, remoteEP);
            }
            catch (Exception)
            {
                // Any other failure, including a bad address, is reported the same way, through
                // the first byte.
                buff[0] = 255;
            }
            finally
            {
                // sock is still null when Socket construction itself failed.
                if (sock != null)
                {
                    sock.Close();
                }
            }
            return (buff);
        }

        /// <summary>
        /// Rebuilds the dotted OID from a reply buffer. Byte 6 is the community length and 23 +
        /// size holds the OID length. Decoding starts two bytes later, past that length and the
        /// 0x2b byte that the leading "1.3" stands for.
        /// </summary>
        public string getnextMIB(byte[] mibin)
        {
            string str;
            int    size;
            int    toss;
            int    mibi;
            int    mibcount;
            int    j;

            str  = "1.3";
            size = mibin[6];
            toss = 6 + size + 17;
            mibcount = mibin[toss] - 1;
            toss = toss + 2;
            // j also advances inside the while for multi-byte components, so the bound counts
            // bytes, not components; bytes 0x82 0x9F 0x71 decode to 36849.
            for (j = toss; j < toss + mibcount; j++)
            {
                mibi = 0;
                while (mibin[j] > 0x7F)
                {
                    mibi = (mibi << 7) + (mibin[j] & 0x7F);
                    j++;
                }
                mibi = (mibi << 7) + mibin[j];
                str = str + "." + mibi;
            }
            return str;
        }

        /// <summary>
        /// Returns the first binding's value as text. With community "public" (size 6) the OID
        /// length sits at 29; the type tag follows the OID and the value length follows the tag.
        /// </summary>
        public static string ResponseParser(byte[] response)
        {
            int    size;
            int    mibsize;
            int    datatype;
            int    datasize;
            int    startindex;
            string data;
            int    i, j, mibi;

            size       = response[6];
            mibsize    = response[23 + size];
            datatype   = response[24 + size + mibsize];
            datasize   = response[25 + size + mibsize];
            startindex = 26 + size + mibsize; data = "";

            switch ((SNMP_DATATYPE)datatype)
            {
                case SNMP_DATATYPE.INTEGER:
                    {
                        int    n_int = 0;

                        // Bytes accumulate big-endian, so content 0x01 0x00 gives 256.
                        for (j = datasize; j > 0; j--)
                        {
                            n_int = (n_int << 8) + response[startindex++];
                        }
                        data = Convert.ToString(n_int);
                    }
                    break;
                case SNMP_DATATYPE.OCTET_STRING:
                    {
                        data = Encoding.ASCII.GetString(response, startindex, datasize);
                    }
                    break;
                case SNMP_DATATYPE.OBJECT_IDENTIFIER:
                    {
                        // The first content byte is skipped because "1.3" already stands for it;
                        // later bytes decode base-128 as in getnextMIB.
                        data = "1.3";
                        mibi = 0;
                        for (i = startindex; i < (startindex + datasize); i++)
                        {
                            if (i != startindex)
                            {
                                if (response[i] > 0x7F)
                                {
                                    mibi = (mibi << 7) + (response[i] & 0x7F);
                                }
                                else
                                {
                                    data = data + "." + ((mibi << 7) + response[i]).ToString();
                                    mibi = 0;
                                }
                            }
                        }
                    }
                    break;
                case SNMP_DATATYPE.COUNTER:
                    {
                        // These three types use long, so values up to 4294967295 stay positive.
                        long   n_cnt = 0;

                        for (j = datasize; j > 0; j--)
                        {
                            n_cnt = (n_cnt << 8) + response[startindex++];
                        }
                        data = Convert.ToString(n_cnt);
                    }
                    break;
                case SNMP_DATATYPE.UNSIGNED:
                    {
                        long   n_uns = 0;

                        for (j = datasize; j > 0; j--)
                        {
                            n_uns = (n_uns << 8) + response[startindex++];
                        }
                        data = Convert.ToString(n_uns);
                    }
                    break;
                case SNMP_DATATYPE.TIME_TICKS:
                    {
                        long   n_tic = 0;
                        for (j = datasize; j > 0; j--)
                        {
                            n_tic = (n_tic << 8) + response[startindex++];
                        }
                        data = Convert.ToString(n_tic);
                    }
                    break;
            }
            // An unlisted tag leaves data empty, which the managers' SnmpGet2 turns into its
            // default.
            return data;
        }
    }
}
