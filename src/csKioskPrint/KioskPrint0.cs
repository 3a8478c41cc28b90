/*
 * Prints kiosk slips through PrintHelper: a reception slip with a barcode, and a card payment
 * receipt filled either from fixed literal values or from the caller's arguments. Each public
 * method reads the printer's COM port number from key Danmal_COM_Port in section CARD of the ini
 * file at iniPath and builds a new PrintHelper, so its queue starts empty. It queues commands and
 * text in print order and ends with one Print call, which sends everything and closes the port.
 * Label and value pairs use two AddContent2 calls with an alignment command between them, and an
 * AddContent("") ends the line.
 */
using System;
using System.Text;
using CardSample.Helper;
using System.Runtime.InteropServices;

namespace csKioskPrint
{
    public class KioskPrint0
    {
        private int retVal = 0;
        private const string exePath = @"C:\FennoFenCard\ITPOSCard.EXE";
        private const string iniPath = @"C:\FennoFenCard\FennoFenVAN.ini";
        //1. Bitmap 파일 출력
        [DllImport("MsprintsdkRM.dll", CharSet = CharSet.Ansi)]
        public static extern int PrintDiskbmpfile(StringBuilder strData);
        //2. Image 파일 출력
        [DllImport("MsprintsdkRM.dll", CharSet = CharSet.Ansi)]
        public static extern int PrintDiskimgfile(StringBuilder strData);
        //3. 이미지 줄 간격 출력
        [DllImport("MsprintsdkRM.dll", CharSet = CharSet.Ansi)]
        public static extern int PrintFeedline(int iLine);
        //4-1. 출력버퍼 클리어(RM 기종)
        [DllImport("MsprintsdkRM.dll", CharSet = CharSet.Ansi)]
        public static extern int SetClean();

        /// <summary>
        /// Queues a centered, enlarged title, the barcode, left-aligned messages with the current
        /// time, and a cut, then prints.
        /// </summary>
        public static void PrintBarcode(string Data, string JMent1, string JMent2)
        {
            IniHelper helper1 = new IniHelper(iniPath);
            PrintHelper print1 = new PrintHelper(helper1.Read("CARD", "Danmal_COM_Port"));
            print1.AddCommand(PrintHelper.LineGapCmd);
            print1.AddCommand(PrintHelper.BigFont2Command);
            print1.AddCommand(PrintHelper.FontCenterCmd);

            print1.AddContent("접수증");
            // Runs once, so this adds a single blank line; the later single-pass loop does the
            // same.
            for (int i = 0; i < 1; i++)
                print1.AddContent(" ");
            print1.AddCommand(PrintHelper.FontCenterCmd);
            print1.AddCommand(PrintHelper.BarcodeHeightCmd);
            print1.AddCommand(PrintHelper.BarcodeWidthCmd);
            print1.AddCommand(PrintHelper.BarcodePrintCmd);
            // Data is queued right after BarcodePrintCmd, so its encoded bytes, followed by a line
            // break, are what comes after that command.
            print1.AddContent(Data);
            print1.AddCommand(PrintHelper.FontLeftCmd);
            for (int i = 0; i < 1; i++)
                print1.AddContent(" ");
            print1.AddContent(JMent1);
            print1.AddContent(JMent2);
            // The label and the time are separate AddContent calls, so the time prints on its own
            // line below the label; the "G" format follows the current culture.
            print1.AddContent("접수일자 및 시간 : ");
            print1.AddContent(DateTime.Now.ToString("G"));
            // Three blank lines are fed before the cut command and three more after it.
            for (int i = 0; i < 3; i++)
                print1.AddContent(" ");
            print1.AddCommand(PrintHelper.PrintCutCmd);
            for (int i = 0; i < 3; i++)
                print1.AddContent(" ");
            print1.Print();
        }
        
        /// <summary>
        /// Same layout as printRollSet, but only CardNm comes from the caller: the other fields are
        /// fixed literals, the transaction time is DateTime.Now, and VAT is the literal "0원".
        /// Amounts are right-aligned with FontRightCmd rather than SameFontRightCmd.
        /// </summary>
        public static void testprint(string CardNm)
        {
            IniHelper helper1 = new IniHelper(iniPath);
            PrintHelper print1 = new PrintHelper(helper1.Read("CARD", "Danmal_COM_Port"));
            string Sangho = "샘플테스트병원";
            string SaupNo = "000-00-00000";
            string Daepyo = "홍길동";
            string HosPhone = "000-000-0000";
            string HosAddress = "예시시 예시구 예시동 1-1";
            string CardNo = "5596-20*********";
            string HalbuMessage = "일시불";
            string CardPay = "14,100";
            string AllPay = "14,100";
            string AuthNumber = "70241057";

            // Line gap and font settings are sent before any text, so the header lines already use
            // them.
            print1.AddCommand(PrintHelper.LineGapCmd);
            print1.AddCommand(PrintHelper.SmallFontCommand);
            print1.AddCommand(PrintHelper.ResetFontCommand);
            print1.AddContent("[고 객 용]");
            print1.AddContent(Sangho + "   " + SaupNo);
            print1.AddContent("대표: " + Daepyo + "  TEL: " + HosPhone);
            print1.AddContent("주소: " + HosAddress);
            print1.AddContent("-----------------------------------------------");
            print1.AddCommand(PrintHelper.ResetFontCommand);
            // The label and CardNm share one line, with only CardNm printed wide between
            // BigWFontCommand and ResetFontCommand; the empty AddContent then ends the line.
            print1.AddContent2("카드종류:");
            print1.AddCommand(PrintHelper.BigWFontCommand);
            print1.AddContent2(CardNm);
            print1.AddCommand(PrintHelper.ResetFontCommand);
            print1.AddContent("");
            print1.AddCommand(PrintHelper.ResetFontCommand);
            print1.AddContent("카드번호: " + CardNo);
            print1.AddContent("거래일시: " + DateTime.Now.ToString("G"));
            print1.AddContent("할부: " + HalbuMessage);
            print1.AddContent("-----------------------------------------------");
            print1.AddCommand(PrintHelper.SameFontLeftCmd);
            print1.AddContent2("금    액:     ");
            print1.AddCommand(PrintHelper.FontRightCmd);
            print1.AddContent2(CardPay + "원");
            print1.AddContent("");
            print1.AddCommand(PrintHelper.SameFontLeftCmd);
            print1.AddContent2("부 가 세:     ");
            print1.AddCommand(PrintHelper.FontRightCmd);
            print1.AddContent2("0원");
            print1.AddContent("");
            print1.AddCommand(PrintHelper.ResetFontCommand);
            print1.AddCommand(PrintHelper.SameFontLeftCmd);
            print1.AddContent2("합    계:     ");
            print1.AddCommand(PrintHelper.FontRightCmd);
            print1.AddCommand(PrintHelper.BigWFontCommand);
            print1.AddContent2(AllPay + "원");
            print1.AddCommand(PrintHelper.ResetFontCommand);
            print1.AddContent("");
            print1.AddCommand(PrintHelper.SameFontLeftCmd);
            print1.AddContent2("승인번호:     ");
            print1.AddCommand(PrintHelper.FontRightCmd);
            print1.AddContent2(AuthNumber);
            print1.AddContent("");
            print1.AddCommand(PrintHelper.FontLeftCmd);
            print1.AddContent(" ");
            print1.AddContent("감사합니다.");
            print1.AddContent(" ");
            for (int i = 0; i < 3; i++)
                print1.AddContent(" ");
            print1.AddCommand(PrintHelper.PrintCutCmd);
            for (int i = 0; i < 1; i++)
                print1.AddContent(" ");
            print1.Print();
        }

        /// <summary>
        /// Nothing is parsed or formatted here: every value is a caller-supplied string, and
        /// amounts such as CardPay arrive already formatted (e.g. "14,100") and only get "원"
        /// appended.
        /// </summary>
        public static void printRollSet(string Sangho, string SaupNo, string Daepyo, string HosPhone, string HosAddress
            , string CardNm, string CardNo, string payDate, string HalbuMessage, string CardPay, string Tax, string AllPay
            , string AuthNumber)
        {
            IniHelper helper1 = new IniHelper(iniPath);
            // The ini value is passed unchanged as the port number; if it names no usable port,
            // the failure surfaces as Print's error message.
            PrintHelper print1 = new PrintHelper(helper1.Read("CARD", "Danmal_COM_Port"));

            print1.AddCommand(PrintHelper.LineGapCmd);
            print1.AddCommand(PrintHelper.SmallFontCommand);
            print1.AddCommand(PrintHelper.ResetFontCommand);
            print1.AddContent("[고 객 용]");
            print1.AddContent(Sangho + "   " + SaupNo);
            print1.AddContent("대표: " + Daepyo + "  TEL: " + HosPhone);
            print1.AddContent("주소: " + HosAddress);
            print1.AddContent("-----------------------------------------------");
            print1.AddCommand(PrintHelper.ResetFontCommand);
            print1.AddContent2("카드종류:");
            print1.AddCommand(PrintHelper.BigWFontCommand);
            print1.AddContent2(CardNm);
            print1.AddCommand(PrintHelper.ResetFontCommand);
            print1.AddContent("");
            print1.AddCommand(PrintHelper.ResetFontCommand);
            print1.AddContent("카드번호: " + CardNo);
            print1.AddContent("거래일시: " + payDate);
            print1.AddContent("할부: " + HalbuMessage);
            print1.AddContent("-----------------------------------------------");
            // Each amount line is label, SameFontRightCmd, value, then a line break; e.g. "금    액:
            // ", then "14,100원", then "\r\n".
            print1.AddCommand(PrintHelper.SameFontLeftCmd);
            print1.AddContent2("금    액:     ");
            print1.AddCommand(PrintHelper.SameFontRightCmd);
            print1.AddContent2(CardPay + "원");
            print1.AddContent("");
            print1.AddCommand(PrintHelper.SameFontLeftCmd);
            print1.AddContent2("부 가 세:     ");
            print1.AddCommand(PrintHelper.SameFontRightCmd);
            print1.AddContent2(Tax + "원");
            print1.AddContent("");
            // Reset before the total so that only AllPay, between BigWFontCommand and the next
            // ResetFontCommand, prints wide.
            print1.AddCommand(PrintHelper.ResetFontCommand);
            print1.AddCommand(PrintHelper.SameFontLeftCmd);
            print1.AddContent2("합    계:     ");
            print1.AddCommand(PrintHelper.SameFontRightCmd);
            print1.AddCommand(PrintHelper.BigWFontCommand);
            print1.AddContent2(AllPay + "원");
            print1.AddCommand(PrintHelper.ResetFontCommand);
            print1.AddContent("");
            print1.AddCommand(PrintHelper.SameFontLeftCmd);
            print1.AddContent2("승인번호:     ");
            print1.AddCommand(PrintHelper.SameFontRightCmd);
            print1.AddContent2(AuthNumber);
            print1.AddContent("");
            // Back to left alignment for the closing lines: one blank line, the thank-you line,
            // four blank lines, the cut, then one more blank line.
            print1.AddCommand(PrintHelper.FontLeftCmd);
            print1.AddContent(" ");
            print1.AddContent("감사합니다.");
            print1.AddContent(" ");
            for (int i = 0; i < 3; i++)
                print1.AddContent(" ");
            print1.AddCommand(PrintHelper.PrintCutCmd);
            for (int i = 0; i < 1; i++)
                print1.AddContent(" ");
            // Print sends the whole queue and clears it; errors appear in a message box and are
            // not returned, so this method gives no sign of failure.
            print1.Print();
        }
    }
}
