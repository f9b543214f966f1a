/*
 * Collects check-in records in memory, appends them as semicolon-separated ASCII lines to a
 * configured file, and keeps any unwritten records in a JSON file so they survive a restart. Run
 * first reloads that JSON backlog, then starts a background loop that retries the write every
 * minute until Stop cancels it. The public WriteData adds one record under the lock and tries to
 * write at once. If that write fails, the pending list is saved to JSON. CheckInType is exported
 * through MEF as an IPluginInfo, naming CheckIn and the assembly that holds its controllers.
 */
using RALDATIA.Agent.Shared.BaseClasses;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using Newtonsoft.Json;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Text;
using Unity;

namespace RALDATIA.Plugin.FenreMex
{
    [Export(typeof(IPluginInfo))]
    public class CheckInType : PluginInfoBase
    {
        public override Type Type => typeof(CheckIn);

        public override Assembly? ControllersAssembly => Assembly.GetExecutingAssembly();
    }

    public class CheckIn : IPlugin, ICheckInManager
    {
        private const string FilePathKey = "Plugins.CheckIn.FilePath";
        private const string TerminalNameKey = "Plugins.CheckIn.TerminalName";

        private const string StoredDataFileName = "CheckInFailedWriteData.json";
        private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly CancellationTokenSource _cancellationTokenSource = new();

        private readonly string _filePath;
        private readonly string _terminalName;

        /// <summary>
        /// Records not yet appended to the output file; shared by callers and the background loop,
        /// and changed under _lockObject.
        /// </summary>
        private readonly List<CheckInData> _dataToWrite = [];
        private readonly Lock _lockObject = new();
        /// <summary>
        /// Suppresses repeated error logs from background retries until a write succeeds; forced
        /// writes log every failure.
        /// </summary>
        private bool _failLogged;

        public CheckIn(IAppSettingsProvider appSettingsProvider)
        {
            // The file path falls back to "CheckIn.csv" and the terminal name to "CheckIn" when
            // the setting is absent.
            _filePath = appSettingsProvider.GetValueOrDefault<string>(FilePathKey, "CheckIn.csv");
            _terminalName = appSettingsProvider.GetValueOrDefault<string>(TerminalNameKey, "CheckIn");
            _logger.Info("Version: 1.1");
        }

        public void Run()
        {
            // Loaded before the loop starts, so records left over from an earlier run are retried
            // on the first pass.
            ReadFailedWriteData();

            _ = Task.Run(() => WorkingProc(_cancellationTokenSource.Token));
        }

        public void Stop()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
        }

        public void Register(IUnityContainer container)
        {
            _ = container.RegisterInstance<ICheckInManager>(this);
        }

        public bool WriteData(string code, string data)
        {
            using var lockScope = _lockObject.EnterScope();

            _dataToWrite.Add(new CheckInData
            {
                Code = code,
                Data = data,
                DateTime = DateTime.Now
            });

            //Force store failed write data if write failed; Otherwise wait for background task to write data.
            if (!WriteData(forceWriteException: true))
            {
                StoreFailedWriteData();
            }

            // Returns true even when the write failed, because the record stays in the pending
            // list and the JSON backup for a later retry.
            return true;
        }

        private async void WorkingProc(CancellationToken cancellationToken)
        {
            while (true)
            {
                if (cancellationToken.IsCancellationRequested) break;

                if (_dataToWrite.Any())
                {
                    using var lockScope = _lockObject.EnterScope();
                    _ = WriteData(forceWriteException: false);
                }

                try
                {
                    // Cancellation during the delay throws TaskCanceledException, which ends the
                    // loop below.
                    await Task.Delay(60000, cancellationToken); //Wait 1 min to next write attempt
                }
                catch (TaskCanceledException)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds text from every pending record on each call and appends it in one go; callers
        /// hold the lock. On success the list is cleared, so StoreFailedWriteData deletes the
        /// backup file.
        /// </summary>
        private bool WriteData(bool forceWriteException)
        {
            var fileData = string.Empty;

            foreach (var record in _dataToWrite)
            {
                // Fields are the read data, the date as yyyyMMdd, the time as HHmmss, the code and
                // the terminal name, followed by empty trailing fields.
                fileData += $"{FormatField(record.Data)};{record.DateTime:yyyyMMdd};{record.DateTime:HHmmss};{FormatField(record.Code)};{_terminalName};;;;;;;;;{Environment.NewLine}";
            }

            try
            {
                File.AppendAllText(_filePath, fileData, Encoding.ASCII);
                _dataToWrite.Clear();
            }
            catch (Exception ex)
            {
                // Uses a non-short-circuit OR: the error is logged if nothing has been logged
                // since the last success, or if the write is forced.
                if (!_failLogged | forceWriteException)
                {
                    _logger.Error(ex, $"Fail to store Checkin data to the file. Message: {ex.Message}");
                    _failLogged = true;
                }
                return false;
            }

            _logger.Info("Checkin data stored to the file");
            _failLogged = false;
            StoreFailedWriteData();
            return true;
        }

        private void ReadFailedWriteData()
        {
            var filePath = GetDataFilePath();

            if (File.Exists(filePath))
            {
                // Saved records are added ahead of any records queued later, keeping their
                // original order.
                _dataToWrite.AddRange(JsonConvert.DeserializeObject<CheckInData[]>(File.ReadAllText(filePath))!);
            }
        }

        private void StoreFailedWriteData()
        {
            // Overwrites the backup with the full pending list; an empty list removes the file
            // instead.
            if (_dataToWrite.Any())
                File.WriteAllText(GetDataFilePath(), JsonConvert.SerializeObject(_dataToWrite, Formatting.Indented));
            else
                File.Delete(GetDataFilePath());
        }

        public static string GetDataFilePath() =>
            FileHelper.BuildFullPath(StoredDataFileName);

        /// <summary>
        /// Drops semicolons and control characters so a value cannot shift the line's fields, e.g.
        /// "A;B\tC" becomes "ABC"; null becomes empty.
        /// </summary>
        private static string FormatField(string? value) =>
            value is null ? string.Empty : string.Concat(value.Where(c => c != ';' && !char.IsControl(c)));
    }
}
