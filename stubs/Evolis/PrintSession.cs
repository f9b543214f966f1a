// Stand-in for the Evolis SDK .NET binding: a print session on an open connection. Printing marks the
// card at the reader of the simulated printer as printed.
using System.IO;

namespace Evolis
{
    public class PrintSession
    {
        private readonly Connection _connection;
        private byte[] _front;
        private ReturnCode _lastError = ReturnCode.OK;

        public PrintSession(ref Connection connection)
        {
            _connection = connection;
        }

        public PrintSession(ref Connection connection, RwCardType cardType)
            : this(ref connection)
        {
        }

        public void SetAutoEject(bool autoEject)
        {
        }

        public bool SetSetting(SettingsKey key, string value) => true;

        public bool SetImage(CardFace face, byte[] image)
        {
            _front = image;
            return Done(image != null && image.Length > 0);
        }

        public bool SetImage(CardFace face, string path)
        {
            return File.Exists(path) && SetImage(face, File.ReadAllBytes(path));
        }

        public ReturnCode GetLastError() => _lastError;

        public ReturnCode Print(int timeoutMs = 60000)
        {
            if (_front == null)
            {
                return ReturnCode.KO_FAILED;
            }

            return _connection.Print() ? ReturnCode.OK : _connection.GetLastError();
        }

        private bool Done(bool ok)
        {
            _lastError = ok ? ReturnCode.OK : ReturnCode.KO_FAILED;
            return ok;
        }
    }
}
