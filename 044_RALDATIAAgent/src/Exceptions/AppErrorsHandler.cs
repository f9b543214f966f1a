using System;
using System.Collections.Generic;
using RALDATIA.Common.Resources;
using RALDATIA.WINAPI;
using NLog;

namespace RALDATIA.Agent.Exceptions
{
    public class AppErrorsHandler
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private Func<Exception, bool> _unhandledExceptionHandler;

        public void AddHandler<TException>(Func<TException, bool> handler, string message = "my_lolalized_def_value")
            where TException : Exception
        {
            if (string.Compare(message, "my_lolalized_def_value") == 0)
            {
                message = Localization.ErrOcur;
            }
            _errorHandlers.Add(typeof(TException), new ErrorHandler(e => handler((TException) e), message));
        }

        public void RemoveHandler<TException>(Action<TException> handler)
        {
            _errorHandlers.Remove(typeof(TException));
        }

        public void RegisterUnhandledExceptionHandler(Func<Exception, bool> handler)
        {
            _unhandledExceptionHandler = handler;
        }

        public bool Handle(Exception e)
        {
            KeyboardLocker.Instance.Unlock();
            var type = e.GetType();
            if (_errorHandlers.ContainsKey(type))
            {
                var errorHandler = _errorHandlers[type];
                LogException(errorHandler.Message, e);
                return errorHandler.Handler(e);
            }

            LogException(Localization.FatalErrorTerminate, e);
            return _unhandledExceptionHandler?.Invoke(e) ?? false;
        }

        public void LogException(string message, Exception exception)
        {
            try
            {
                _logger.Fatal(exception, message);
                LogManager.Flush(TimeSpan.FromSeconds(10));
            }
            catch
            {
                // ignored
            }
        }

        private readonly Dictionary<Type, ErrorHandler> _errorHandlers = new Dictionary<Type, ErrorHandler>();

        private class ErrorHandler
        {
            public ErrorHandler(Func<Exception, bool> handler, string message)
            {
                Handler = handler;
                Message = message;
            }

            public Func<Exception, bool> Handler { get; }
            public string Message { get; }
        }
    }
}
