using System;
using System.Collections.Generic;
using System.Linq;

namespace Custom.PP54SM.Communication
{
    /// <summary>
    /// ComLayer exception
    /// </summary>
    sealed partial class CeComLayerException : Exception
    {
        #region Constants

        #region Enumeration

        /// <summary>
        /// List of COMLAYER errors
        /// </summary>
        public enum CeComLayerError
        {
            /// <summary>
            /// No error
            /// </summary>
            CECOMLAYERERR_NO = 0, 
            /// <summary>
            /// Signature expected
            /// </summary>
            CECOMLAYERERR_SIGN = 1, 
            /// <summary>
            /// Creating communication port
            /// </summary>
            CECOMLAYERERR_CREATECOMMPORT = 2, 
            /// <summary>
            /// Initializing communication port
            /// </summary>
            CECOMLAYERERR_INITCOMMPORT = 3, 
            /// <summary>
            /// Opening communication port
            /// </summary>
            CECOMLAYERERR_OPEN = 4, 
            /// <summary>
            /// Setting timeout
            /// </summary>
            CECOMLAYERERR_SETTTIMEOUT = 5,
            /// <summary>
            /// Reading port
            /// </summary>
            CECOMLAYERERR_READ = 6, 
            /// <summary>
            /// Writting port
            /// </summary>
            CECOMLAYERERR_WRITE = 7, 
            /// <summary>
            /// Unexpected packet size.
            /// </summary>
            CECOMLAYERERR_PACKETSIZE = 8,
            /// <summary>
            /// Unsupported comunication port type (not determinated)
            /// </summary>
            CECOMLAYERERR_UNSUPPORTEDPORT = 9
        }

        #endregion


        #endregion


        #region Attribute

        /// <summary>
        /// Error code
        /// </summary>
        private CeComLayerError cErrorCode = CeComLayerError.CECOMLAYERERR_NO;

        /// <summary>
        /// Error code
        /// </summary>
        public CeComLayerError CErrorCode
        {
            get
            {
                // This is CECOMLAYERERR_NO unless a constructor that takes a CeComLayerError was
                // used.
                return cErrorCode;
            }
        }

        /// <summary>
        /// Error description
        /// </summary>
        private string strErrorDescription = "CeComLayerError.NO";

        #endregion


        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public CeComLayerException()
        {
        }


        /// <summary>
        /// Constructor with error message
        /// </summary>
        /// <param name="message">Error message</param>
        public CeComLayerException(string message)
            : base(message)
        {
            // The description is fixed whatever the message says, and the error code stays
            // CECOMLAYERERR_NO.
            strErrorDescription = "CeComLayerError.SIGN";
        }


        /// <summary>
        /// Constructor with error message and inner exception
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="inner">Inner exception</param>
        public CeComLayerException(string message, Exception inner)
            : base(message, inner)
        {
            // The description is fixed whatever the message or inner exception is, and the error
            // code stays CECOMLAYERERR_NO.
            strErrorDescription = "CeComLayerError.OPEN";
        }

        /// <summary>
        /// Constructor with error message, inner exception and error code
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="inner">Inner exception</param>
        /// <param name="ceError">Error code</param>
        public CeComLayerException(string message, Exception inner, CeComLayerError ceError) :
            base(message, inner)
        {
            // The description is overwritten two lines below, so the message passed in is what
            // ends up stored. The code is set from the argument as given, with no range check.
            strErrorDescription = "CeComLayerError.NO";
            cErrorCode = ceError;
            strErrorDescription = message;
        }


        /// <summary>
        /// Constructor with error code
        /// </summary>
        /// <param name="ceError">Error code</param>
        public CeComLayerException(CeComLayerError ceError)
            : base()
        {
            strErrorDescription = "CeComLayerError.NO";
            // Concat formats the enum value by its name, for example CECOMLAYERERR_READ gives
            // "CeComLayerError.CECOMLAYERERR_READ". A value outside the enumeration gives its
            // number, for example "CeComLayerError.42". The base message stays the default
            // exception text.
            strErrorDescription = String.Concat("CeComLayerError.", ceError);

            // This is the only constructor besides the one taking a message, inner exception and
            // code that sets the error code. The other constructors leave CErrorCode at
            // CECOMLAYERERR_NO, whatever their description says.
            cErrorCode = ceError;
        }


        #endregion


        #region Serialization

        #region Functions

        #region Specific

        /// <summary>
        /// Constructor with serialization parameters
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected CeComLayerException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            // The serialization data is not read, so a deserialized instance has the default error
            // code and this fixed description. The base serialization constructor is not chained,
            // so the base message and inner exception are not restored either.
            strErrorDescription = "CeComLayerError.OPEN";
        }

        #endregion

        #endregion

        #endregion

    }
}
