// Stand-in for the vendor's LibComm communication library, which talks to a camera evaluation
// board. It is not available here, so this one simulates a board kept in a folder: a read of an
// API answers the 8-byte header [i16 id][u16 1][i32 0] followed by the bytes of that API's file
// (<ApiName>.bin, or 0x3103.bin for ids given as literals); a write stores the bytes after the
// header in that file, so the next read returns them; an upload is stored as
// upload_<CAMERA_CMD_TYPE>_<type>.bin. A disconnected IQComm answers no reply and failure.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LibComm
{
    public enum ChipID
    {
        I2,
        I3,
        I3A,
        I5,
        SSC8528,
        CHIP_ID_C5,
    }

    public enum ApiVersion
    {
        v2,
        API_VERSION_9,
    }

    public enum CONNECT_MODE
    {
        ETHERNET,
        USB,
        UART,
        MODE_USB = USB,
        MODE_UART = UART,
        E_CONNECT_MODE_USB = USB,
        E_CONNECT_MODE_UART = UART,
        CONNECT_MODE_ETHERNET = ETHERNET,
        CONNECT_MODE_USB = USB,
        USB_MODE = USB,
        UART_MODE = UART,
    }

    public enum CAMERA_CMD_TYPE
    {
        SENSOR_API,
        CAMDRV_CMD_API_PACKET,
        API_SET,
        E_WRITE,
        IQ_CMD_SET_SYSTEM_API_IN,
        CAMERA_CMD_TYPE_SET,
        CAMERA_CMD_TYPE_FWUPDATE,
        CUST_CMD_UPLOAD,
    }

    public enum IQ_RESPONSE_CODE_E
    {
        IQ_RESPONSE_CODE_SUCCESS = 0,
        ACK = IQ_RESPONSE_CODE_SUCCESS,
        NAK = 1,
        FAIL = NAK,
        IQ_RESPONSE_CODE_INIT = 2,
    }

    public struct IQ_CMD_RESPONSE_S
    {
        public IQ_RESPONSE_CODE_E ResCode;
    }

    public static class IQCOMM_SUCCESS
    {
        public const IQ_RESPONSE_CODE_E NO_ERROR_SUCCESS = IQ_RESPONSE_CODE_E.IQ_RESPONSE_CODE_SUCCESS;
    }

    public static class RES_CODE_TYPE
    {
        public const IQ_RESPONSE_CODE_E RES_CODE_SUCCESS = IQ_RESPONSE_CODE_E.IQ_RESPONSE_CODE_SUCCESS;
    }

    public enum STRING_OPERATE_TYPE_E
    {
        CHIPID_TO_STRING,
        Upper,
        STRING_END_NO_CONCAT,
        JALDEBEX_EXPRESS,
    }

    public enum CHIP_INFO_ID
    {
        I2,
        I3,
        I3A,
        I5,
        ID_MAX,
    }

    public enum UPLOAD_FILE_CMD_TYPE
    {
        CUST_CMD_UPLOAD_XML_FILE = 0,
        CUST_CMD_UPLOAD_BIN_FILE = 1,
        CUST_CMD_UPLOAD_IMG_FILE = 2,
        CUST_CMD_UPLOAD_NUM_STRUCT = 3,
    }

    public static class PacketParser
    {
        /// <summary>
        /// Builds an API packet: the 8-byte header, then each value as a little-endian i32.
        /// </summary>
        public static byte[] GetApiBufferByDataArray(short apiId, int[] data)
        {
            byte[] buffer = new byte[8 + 4 * data.Length];
            BitConverter.GetBytes(apiId).CopyTo(buffer, 0);
            BitConverter.GetBytes((ushort)1).CopyTo(buffer, 2);
            for (int i = 0; i < data.Length; i++)
            {
                BitConverter.GetBytes(data[i]).CopyTo(buffer, 8 + 4 * i);
            }
            return buffer;
        }
    }

    public class IQComm
    {
        public delegate void NetworkMethod(object state);

        private static readonly Dictionary<string, short> ApiIds = new Dictionary<string, short>();

        private readonly string m_BoardFolder;
        private readonly Queue<KeyValuePair<NetworkMethod, object>> m_Tasks = new Queue<KeyValuePair<NetworkMethod, object>>();
        private Thread m_Worker;

        /// <summary>
        /// A disconnected IQComm.
        /// </summary>
        public IQComm()
        {
        }

        /// <summary>
        /// An IQComm connected to the board kept in boardFolder (used by the host).
        /// </summary>
        public IQComm(string boardFolder, CONNECT_MODE mode, ChipID chip)
        {
            m_BoardFolder = boardFolder;
            ConnectMode = mode;
            ChipIDName = chip;
        }

        public CONNECT_MODE ConnectMode { get; private set; }

        public ChipID ChipIDName { get; private set; }

        public bool IsConnected()
        {
            return m_BoardFolder != null && Directory.Exists(m_BoardFolder);
        }

        public short GetApiIDValue(ChipID chip, string name)
        {
            lock (ApiIds)
            {
                short id;
                if (!ApiIds.TryGetValue(name, out id))
                {
                    id = (short)(0x1001 + ApiIds.Count);
                    ApiIds.Add(name, id);
                }
                return id;
            }
        }

        public string GetChipNameByID(ChipID chip, STRING_OPERATE_TYPE_E type)
        {
            string name = chip.ToString();
            return type == STRING_OPERATE_TYPE_E.Upper ? name.ToUpperInvariant() : name;
        }

        public void GetCalibrateLibChipInfoID(ChipID chip, ref CHIP_INFO_ID id)
        {
            CHIP_INFO_ID info;
            id = Enum.TryParse(chip.ToString(), out info) ? info : CHIP_INFO_ID.I5;
        }

        public int ReceiveApiPacket(short id, out byte[] buf)
        {
            buf = null;
            string path = ApiFile(id);
            if (path == null || !File.Exists(path))
            {
                return 0;
            }
            byte[] payload = File.ReadAllBytes(path);
            buf = new byte[8 + payload.Length];
            BitConverter.GetBytes(id).CopyTo(buf, 0);
            BitConverter.GetBytes((ushort)1).CopyTo(buf, 2);
            payload.CopyTo(buf, 8);
            return buf.Length;
        }

        public int ReceiveUartApiPacket(short id, out byte[] buf)
        {
            return ReceiveApiPacket(id, out buf);
        }

        public int ReceiveUsbApiPacket(short id, out byte[] buf)
        {
            return ReceiveApiPacket(id, out buf);
        }

        public int ReceiveUSBInitialApiPacket(short id, byte[] request, out byte[] buf)
        {
            return ReceiveApiPacket(id, out buf);
        }

        public IQ_CMD_RESPONSE_S SendApiPacket(CAMERA_CMD_TYPE type, byte[] buf, int len)
        {
            if (!IsConnected() || buf == null || len < 8 || len > buf.Length)
            {
                return Response(false);
            }
            byte[] payload = new byte[len - 8];
            Array.Copy(buf, 8, payload, 0, payload.Length);
            Store(ApiFile(BitConverter.ToInt16(buf, 0)), payload);
            return Response(true);
        }

        public IQ_CMD_RESPONSE_S SendUSBApiPacket(CAMERA_CMD_TYPE type, byte[] buf, int len)
        {
            return SendApiPacket(type, buf, len);
        }

        public IQ_CMD_RESPONSE_S SendUartApiPacket(CAMERA_CMD_TYPE type, byte[] buf, int len)
        {
            return SendApiPacket(type, buf, len);
        }

        public IQ_CMD_RESPONSE_S UploadPacket(CAMERA_CMD_TYPE type, uint fileType, byte[] buf, int len)
        {
            if (!IsConnected() || buf == null || len < 0 || len > buf.Length)
            {
                return Response(false);
            }
            byte[] data = new byte[len];
            Array.Copy(buf, data, len);
            Store(Path.Combine(m_BoardFolder, "upload_" + type + "_" + fileType + ".bin"), data);
            return Response(true);
        }

        /// <summary>
        /// Queues a method; a worker thread runs the queued methods one at a time, in order.
        /// </summary>
        public void updateTaskQueue(NetworkMethod method, object state)
        {
            lock (m_Tasks)
            {
                m_Tasks.Enqueue(new KeyValuePair<NetworkMethod, object>(method, state));
                if (m_Worker == null)
                {
                    m_Worker = new Thread(RunTasks);
                    m_Worker.IsBackground = true;
                    m_Worker.Start();
                }
            }
        }

        private void RunTasks()
        {
            while (true)
            {
                KeyValuePair<NetworkMethod, object> task;
                lock (m_Tasks)
                {
                    if (m_Tasks.Count == 0)
                    {
                        m_Worker = null;
                        return;
                    }
                    task = m_Tasks.Dequeue();
                }
                task.Key(task.Value);
            }
        }

        private string ApiFile(short id)
        {
            if (!IsConnected())
            {
                return null;
            }
            string name = "0x" + id.ToString("X4");
            lock (ApiIds)
            {
                foreach (KeyValuePair<string, short> api in ApiIds)
                {
                    if (api.Value == id)
                    {
                        name = api.Key;
                    }
                }
            }
            return Path.Combine(m_BoardFolder, name + ".bin");
        }

        /// <summary>
        /// Writes a board file; a reader of the board folder may have it open meanwhile.
        /// </summary>
        private static void Store(string path, byte[] data)
        {
            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                file.Write(data, 0, data.Length);
            }
        }

        private static IQ_CMD_RESPONSE_S Response(bool success)
        {
            IQ_CMD_RESPONSE_S response;
            response.ResCode = success ? IQ_RESPONSE_CODE_E.IQ_RESPONSE_CODE_SUCCESS : IQ_RESPONSE_CODE_E.FAIL;
            return response;
        }
    }
}
