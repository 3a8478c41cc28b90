/*
 * Checks that the three print jobs send the expected bytes, decoded from EUC-KR, to the serial
 * port that the card section of the ini file names, and that a missing port value shows an error
 * box and sends nothing. Each test writes the ini, then calls Printed with the port it expects.
 * Printed records that port through socat into printed.bin while a timer closes any open form.
 * AssertInOrder then checks the expected fragments in sequence. The constructor and Dispose give
 * each test a fresh current folder, where the COM link and the recording are created.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using csKioskPrint;
using Xunit;

namespace csKioskPrint.Tests
{
    /// <summary>
    /// Runs each job through the real SerialPort on a recording pseudo-terminal (socat), with
    /// stubs/ptyserial.c preloaded, in a folder of its own. The jobs use the current folder, so
    /// these tests stay in one class and never run in parallel.
    /// </summary>
    public class KioskPrint0Tests : IDisposable
    {
        /// <summary>
        /// Each test rewrites this fixed absolute path, so whatever the previous test left there
        /// never carries over.
        /// </summary>
        private const string IniName = @"C:\FennoFenCard\FennoFenVAN.ini";
        private readonly string oldFolder = Directory.GetCurrentDirectory();
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Starts false in each test instance; only the timer in Printed sets it, and the tests
        /// read it once the job has run.
        /// </summary>
        private bool boxShown;

        public KioskPrint0Tests()
        {
            Directory.CreateDirectory(folder);
            // The relative "COM" + port link and printed.bin are both created in this folder.
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(oldFolder);
            Directory.Delete(folder, true);
        }

        // Attaches a recording pty as COM<port>, runs the job while closing any message box it
        // shows, and returns the bytes that arrived, decoded from EUC-KR.
        private string Printed(string port, Action job)
        {
            Process socat = Process.Start(new ProcessStartInfo("socat", "-u pty,raw,echo=0,link=COM" + port + " CREATE:printed.bin") { UseShellExecute = false });
            // Waits at most 50 × 100 ms = 5 s for the link to appear; if it never does, the job
            // runs anyway.
            for (int i = 0; i < 50 && !File.Exists("COM" + port); i++)
                Thread.Sleep(100);

            // Every 200 ms, whenever messages are pumped, closes each open form and records that
            // one was shown, so a blocking box cannot stall the test.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 };
            closer.Tick += (sender, e) =>
            {
                // ToList copies the collection first, so closing a form does not change the
                // collection the loop is walking.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    boxShown = true;
                    form.Close();
                }
            };
            closer.Start();
            try
            {
                job();
                // Gives the last bytes time to reach socat before it is killed.
                Thread.Sleep(500);
            }
            finally
            {
                closer.Stop();
                // Runs in finally so a failing job does not leave socat running; waiting for exit
                // happens before printed.bin is read.
                socat.Kill();
                socat.WaitForExit();
            }
            // When nothing was sent, this gives "", which the missing-port test expects.
            return Encoding.GetEncoding(51949).GetString(File.ReadAllBytes("printed.bin"));
        }

        // Each part must arrive after the one before; "\n" in a part stands for Environment.NewLine,
        // which ends every AddContent.
        private static void AssertInOrder(string printed, params string[] parts)
        {
            // at moves past each match, so each part must start after the previous one ends. For
            // printed "AB\r\nC" with parts "AB\n" and "C" on Windows, the first match is at 0, at
            // becomes 4, and "C" is found at 4.
            int at = 0;
            foreach (string line in parts)
            {
                string part = line.Replace("\n", Environment.NewLine);
                int found = printed.IndexOf(part, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "missing, or out of order: " + part + "\nin:\n" + printed);
                at = found + part.Length;
            }
        }

        [Fact]
        public void PrintBarcodePrintsTheTicketOnThePortOfTheCardSection()
        {
            // The port appears in three sections; the lowercase, padded card entry must win, so
            // output has to arrive on COM4.
            File.WriteAllText(IniName, "[VAN]\r\nDanmal_COM_Port=9\r\n[card]\r\n danmal_com_port = 4 \r\n[PRINT]\r\nDanmal_COM_Port=8\r\n");

            string printed = Printed("4", () => KioskPrint0.PrintBarcode("A123456789", "내과 2번 진료실", "잠시만 기다려 주십시오."));

            Assert.False(boxShown);
            AssertInOrder(printed,
                "\u001B\u0033\u001E\u001D\u0021\u0011\u001B\u0061\u0001접수증\n \n",
                "\u001B\u0061\u0001\u001D\u0068\u0052\u001D\u0077\u0002\u001D\u006B\u0048\u0010A123456789\n",
                "\u001B\u0061\u0000 \n내과 2번 진료실\n잠시만 기다려 주십시오.\n접수일자 및 시간 : \n",
                " \n \n \n\u001B\u0069 \n \n \n");
        }

        [Fact]
        public void TestprintPrintsTheSampleReceiptWithTheCardName()
        {
            File.WriteAllText(IniName, "[CARD]\nDanmal_COM_Port=5\n");

            string printed = Printed("5", () => KioskPrint0.testprint("하나카드"));

            Assert.False(boxShown);
            AssertInOrder(printed,
                "\u001B\u0033\u001E\u001B\u0021\u0000\u001D\u0021\u0000[고 객 용]\n샘플테스트병원   000-00-00000\n",
                "\u001D\u0021\u0000카드종류:\u001D\u0021\u0010하나카드\u001D\u0021\u0000\n",
                "카드번호: 5596-20*********\n거래일시: ",
                "\u001B\u0061\u0008금    액:     \u001B\u0061\u000214,100원\n",
                "\u001B\u0061\u0008부 가 세:     \u001B\u0061\u00020원\n",
                "\u001B\u0061\u0002\u001D\u0021\u001014,100원\u001D\u0021\u0000\n",
                "\u001B\u0061\u0008승인번호:     \u001B\u0061\u000270241057\n",
                "감사합니다.\n",
                "\u001B\u0069 \n");
        }

        [Fact]
        public void PrintRollSetPrintsTheTransaction()
        {
            File.WriteAllText(IniName, "[CARD]\nDanmal_COM_Port=6\n");

            string printed = Printed("6", () => KioskPrint0.printRollSet("바른병원", "123-45-67890", "이대표", "02-123-4567"
                , "서울시 중구 세종대로 1", "삼성카드", "4518-42*********", "2026/03/04 05:06:07", "3개월", "55,000", "5,000"
                , "55,000", "12345678"));

            Assert.False(boxShown);
            AssertInOrder(printed,
                "[고 객 용]\n바른병원   123-45-67890\n대표: 이대표  TEL: 02-123-4567\n주소: 서울시 중구 세종대로 1\n",
                "카드종류:\u001D\u0021\u0010삼성카드\u001D\u0021\u0000\n",
                "카드번호: 4518-42*********\n거래일시: 2026/03/04 05:06:07\n할부: 3개월\n",
                "\u001B\u0061\u0008금    액:     \u001B\u0061\u001055,000원\n",
                "\u001B\u0061\u0008부 가 세:     \u001B\u0061\u00105,000원\n",
                "\u001B\u0061\u0010\u001D\u0021\u001055,000원\u001D\u0021\u0000\n",
                "\u001B\u0061\u0008승인번호:     \u001B\u0061\u001012345678\n",
                "\u001B\u0069 \n");
        }

        [Fact]
        public void AMissingPortValueShowsTheErrorAndPrintsNothing()
        {
            // The card section has no Danmal_COM_Port key, so an error box and no bytes on COM7
            // are expected.
            File.WriteAllText(IniName, "[CARD]\nDanmal_Baud=9600\n");

            string printed = Printed("7", () => KioskPrint0.testprint("하나카드"));

            Assert.True(boxShown);
            Assert.Equal("", printed);
        }
    }
}
