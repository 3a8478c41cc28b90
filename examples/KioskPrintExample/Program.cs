using System;
using csKioskPrint;

namespace KioskPrintExample
{
    /// <summary>
    /// Prints a reception ticket, the sample card receipt and a card receipt from a transaction
    /// on the printer named in the settings file, then feeds the paper through the maker's SDK.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            KioskPrint0.PrintBarcode("20261213001", "외래 접수가 완료되었습니다.", "순서대로 호출해 드립니다.");
            KioskPrint0.testprint("신한카드");
            KioskPrint0.printRollSet("예시병원", "123-45-67890", "김예시", "02-000-0000", "예시시 예시구 예시로 10"
                , "국민카드", "9430-12*********", "2026/12/13 09:30:00", "3개월", "50,000", "4,545", "50,000"
                , "31234567");
            Console.WriteLine("PrintFeedline: " + KioskPrint0.PrintFeedline(3));
        }
    }
}
