// Stand-in for the Zebra CoreScanner COM interop: the CCoreScannerClass members the project calls.
// One scanner (ID 1) is attached. A test scans a code through StandIn.Scan; every opened instance that
// registered for barcode events gets it as BarcodeEvent XML with the label as hex bytes, as the service sends it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace CoreScanner
{
    public delegate void _ICoreScannerEvents_BarcodeEventEventHandler(short eventType, ref string pscanData);

    public delegate void _ICoreScannerEvents_PNPEventEventHandler(short eventType, ref string ppnpData);

    public class CCoreScannerClass
    {
        private const short SubscribeBarcode = 1;
        private const int RegisterForEvents = 1001;
        private const int UnregisterForEvents = 1002;

        private bool _opened;
        private bool _barcodeEvents;

        public event _ICoreScannerEvents_BarcodeEventEventHandler BarcodeEvent;

        public event _ICoreScannerEvents_PNPEventEventHandler PNPEvent;

        public void Open(int reserved, short[] sfScannerTypes, short lengthOfScannerTypes, out int status)
        {
            _opened = true;
            lock (StandIn.Opened) StandIn.Opened.Add(this);
            status = 0;
        }

        public void GetScanners(out short numberOfScanners, Array sfScannerIDList, out string outXML, out int status)
        {
            numberOfScanners = (short)(_opened ? 1 : 0);
            if (_opened && sfScannerIDList.Length > 0) sfScannerIDList.SetValue(1, 0);
            outXML = "<scanners><scanner type=\"SNAPI\"><scannerID>1</scannerID><modelnumber>DS2208 (stand-in)</modelnumber></scanner></scanners>";
            status = _opened ? 0 : 1;
        }

        /// <summary>Registers (1001) or unregisters (1002) the event IDs of the arguments; other commands just succeed.</summary>
        public void ExecCommand(int opcode, ref string inXML, out string outXML, out int status)
        {
            outXML = "<outArgs></outArgs>";
            status = _opened ? 0 : 1;
            if (!_opened) return;

            var ids = Regex.Matches(inXML ?? string.Empty, "<arg-int>([^<]*)</arg-int>")
                .Select(m => m.Groups[1].Value).Skip(1).SelectMany(v => v.Split(','));
            if (opcode == RegisterForEvents && ids.Contains(SubscribeBarcode.ToString())) _barcodeEvents = true;
            if (opcode == UnregisterForEvents) _barcodeEvents = false;
        }

        internal void Scan(string code)
        {
            if (!_barcodeEvents) return;
            var label = string.Join(" ", Encoding.UTF8.GetBytes(code).Select(b => $"0x{b:X2}"));
            var xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><outArgs><scannerID>1</scannerID><arg-xml><scandata>" +
                      $"<scannerID>1</scannerID><datatype>3</datatype><datalabel>{label}</datalabel></scandata></arg-xml></outArgs>";
            BarcodeEvent?.Invoke(SubscribeBarcode, ref xml);
        }
    }

    /// <summary>The simulated scanner: a test scans a code with it.</summary>
    public static class StandIn
    {
        internal static readonly List<CCoreScannerClass> Opened = new List<CCoreScannerClass>();

        public static void Scan(string code)
        {
            CCoreScannerClass[] opened;
            lock (Opened) opened = Opened.ToArray();
            foreach (var scanner in opened) scanner.Scan(code);
        }
    }
}
