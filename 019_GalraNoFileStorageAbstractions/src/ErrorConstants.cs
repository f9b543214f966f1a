/*
 * Error values for file storage; the non-Ok member carries an ErrorCode attribute with its code
 * and message.
 */
using GalraNo.Common.Models.Errors;

namespace GalraNo.FileStorage.Abstractions;

public static class ErrorConstants
{
    public enum Values
    {
        Ok = 0,
        [ErrorCode("FS0001", "Folder has shared content")]
        FolderHasSharedContent = 1,
    }
}
