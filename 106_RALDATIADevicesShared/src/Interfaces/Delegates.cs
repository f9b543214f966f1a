namespace RALDATIA.Devices.Shared.Interfaces;

public delegate void PhoneEventDelegate(IPhone sender);

public delegate void ReadCompleteDelegate(IRfidReader sender, RfidReadResult result);

public delegate void ScanCompleteDelegate(IBarcodeScanner sender, BarcodeScanResult result);

public delegate void LockReadStateChangedDelegate(ILock sender, int port, bool isLocked);

public delegate void DoorReadStateChangedDelegate(ILock sender, int port, bool isDoorClosed);

public delegate void CardInsertedDelegate(ICardCollector sender, string cardNumber);

public delegate void PageScannerEventDelegate(IPageScanner sender);
