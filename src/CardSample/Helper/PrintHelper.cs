/*
 * Queues printer output as an ordered list of entries, each a hex command string or a piece of
 * text, and writes them to a serial port in one pass. Callers create one instance per COM port
 * number, then call AddCommand, AddContent or AddContent2 in the order the bytes must reach the
 * printer, and finish with Print. Print opens the port, turns commands into raw bytes with
 * GetCommand and text into code page 51949 bytes with GetContent, and writes them in queue order.
 * It then closes the port and empties the queue, whether or not the writes succeeded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using System.Text;

namespace CardSample.Helper
{
    class PrintHelper
    {
        /// <summary>
        /// Each constant is a string of hex digit pairs, and GetCommand sends one byte per pair, so
        /// "1B40" goes out as the bytes 0x1B and 0x40.
        /// </summary>
        public const string InitPrint           = "1B40";
        public const string LineGapCmd          = "1B331E";
        public const string FontTypeCmd         = "1B4D00";         //  hex 4d (0,1)  0 = 기본글씨체, 1= 작은 글씨체
        public const string FontCenterCmd       = "1B6101";
        public const string FontLeftCmd         = "1B6100";
        public const string FontRightCmd        = "1B6102";
        public const string SameFontLeftCmd     = "1B6108";
        public const string SameFontRightCmd    = "1B6110";
        public const string FontBoldCmd         = "1B4501";
        public const string BarcodeNumberCmd    = "1D4802";
        public const string BarcodePrintCmd     = "1D6B4810";
        public const string SmallFontCommand    = "1B2100";
        public const string VerticalCommand     = "1B2110";
        public const string HorizontalCommand   = "1B2120";
        public const string BigFontCommand      = "1B2130";
        public const string BigFont2Command     = "1D2111";
        public const string BigWFontCommand     = "1D2110";
        public const string BigHFontCommand     = "1D2101";
        public const string ResetFontCommand    = "1D2100";
        public const string BarcodeHeightCmd    = "1D6852";
        public const string BarcodeWidthCmd     = "1D7702";
        public const string PrintCutCmd         = "1B69";

        private SerialPort sPort = null;
        /// <summary>
        /// Print prefixes this with "COM", so "3" opens port COM3.
        /// </summary>
        private string portNumber;

        /// <summary>
        /// Entries go out in insertion order; Print clears the list in its finally block, so a
        /// failed print discards everything queued.
        /// </summary>
        private List<PrintData> sendData = new List<PrintData>();

        public PrintHelper(string portNumber)
        {
            this.portNumber = portNumber;
        }

        /// <summary>
        /// The hex string is checked only when Print converts it, so an odd-length string throws
        /// there, not here.
        /// </summary>
        public void AddCommand(string comm)
        {
            PrintData data = new PrintData();
            data.Type = PrintType.COMM;
            data.Data = comm;
            sendData.Add(data);
        }

        /// <summary>
        /// Appends Environment.NewLine, so AddContent("") just ends the current line.
        /// </summary>
        public void AddContent(string content)
        {
            PrintData data = new PrintData();
            data.Type = PrintType.CONT;
            data.Data = content + Environment.NewLine;
            sendData.Add(data);
        }

        /// <summary>
        /// No line break is added, so a following alignment or size command and more text land on
        /// the same printed line.
        /// </summary>
        public void AddContent2(string content)
        {
            PrintData data = new PrintData();
            data.Type = PrintType.CONT;
            data.Data = content;
            sendData.Add(data);
        }

        public void Print()
        {
            try
            {
                // Built once with 9600 baud, 8N1 and 500 ms timeouts, then reused by later calls.
                if (sPort == null)
                {
                    sPort = new SerialPort();

                    sPort.PortName = string.Format("COM{0}", portNumber);
                    sPort.BaudRate = 9600;
                    sPort.DataBits = 8;
                    sPort.Parity = Parity.None;
                    sPort.StopBits = StopBits.One;
                    sPort.ReadTimeout = 500;
                    sPort.WriteTimeout = 500;
                }

                // Open throws if the port is missing or busy; the catch shows the message and the
                // finally still clears the queue.
                sPort.Open();

                if (sPort.IsOpen)
                {
                    Console.WriteLine("시리얼 포트를 연결했습니다.");

                    foreach (PrintData data in sendData)
                    {
                        if (data.Type == PrintType.COMM)
                        {
                            byte[] sendCommand = GetCommand(data.Data);
                            sPort.Write(sendCommand, 0, sendCommand.Length);
                        }
                        else
                        {
                            byte[] sendContent=GetContent(data.Data);
                            sPort.Write(sendContent, 0, sendContent.Length);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are not rethrown, so callers cannot tell whether anything was sent;
                // entries written before the failure have already gone out.
                MessageBox.Show(e.Message);
            }
            finally
            {
                // Closed after every Print; the next Print opens it again.
                if (sPort != null)
                {
                    if (sPort.IsOpen)
                    {
                        sPort.Close();
                    }
                }

                sendData.Clear();
            }
        }

        /// <summary>
        /// Reads two characters per byte: for "1B33", i=0 gives (1&lt;&lt;4)+11 = 27 (0x1B) and i=1
        /// gives (3&lt;&lt;4)+3 = 51 (0x33).
        /// </summary>
        private byte[] GetCommand(string command)
        {
            if (command.Length % 2 == 1)
                throw new Exception("문자열이 헥사코드 형식이 아닙니다.");

            byte[] ret = new byte[command.Length >> 1];

            for (int i = 0; i < command.Length >> 1; i++)
            {
                ret[i] = (byte)(((GetHexVal(command[i << 1]) << 4) + (GetHexVal(command[(i << 1) + 1]))));
            }

            return ret;
        }

        /// <summary>
        /// Digits '0'–'9' (codes below 58) subtract 48 and others subtract 55, so 'A' (65) gives 10
        /// and 'F' (70) gives 15; input must be 0–9 or uppercase A–F.
        /// </summary>
        private int GetHexVal(char hex)
        {
            int val = hex;
            return val - (val < 58 ? 48 : 55);
        }
        
        /// <summary>
        /// Korean characters become multi-byte sequences, so the byte count can exceed
        /// content.Length.
        /// </summary>
        private byte[] GetContent(string content)
        {
            Encoding KSC5601 = Encoding.GetEncoding(51949);
            return KSC5601.GetBytes(content);
        }

        private enum PrintType { COMM, CONT };

        private class PrintData
        {
            public PrintType Type { get; set; }
            public string Data { get; set; }
        }
    }
}
