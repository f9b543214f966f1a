/*
 * Holds the constants for project management errors: string keys for error data, and an enum whose
 * members carry codes and messages through ErrorCode attributes.
 */
using GalraNo.Common.Models.Errors;

namespace GalraNo.ProjectManagement.Abstractions
{
    public static class ErrorConstants
    {
        public static class Data
        {
            public const string ProjectId = "ProjectId";
            public const string ContentType = "ContentType";
            public const string Ids = "Ids";
        }

        public enum Values
        {
            /// <summary>
            /// Ok is zero and has no ErrorCode attribute. The other members take their values from
            /// declaration order, so inserting a member shifts the values of all members after it.
            /// </summary>
            Ok = 0,

            [ErrorCode("PM0002", "Project should contains config.")]
            ProjectShouldContainsConfig,

            [ErrorCode("PM0007", "Content to publish not found.")]
            ContentToPublishNotFound,
            [ErrorCode("PM0008", "Forbidden to publish content.")]
            ContentToPublishForbidden,
            [ErrorCode("PM0009", "Operation cannot be performed with this content type")]
            ContentTypeNotAllowedForOperation,
            [ErrorCode("PM0010", "Item content type does not match destination folder type")]
            ContentItemAndFolderTypesDoNotMatch,
            [ErrorCode("PM0011", "Folder has shared content")]
            FolderHasSharedContent,
        }
    }
}
