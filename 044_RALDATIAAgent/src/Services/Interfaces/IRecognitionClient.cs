/*
 * Data types for recognition output: a Person with face contour points and a loose property bag,
 * and a generic result pairing the image size with its data, which RecognitionEventArgs carries to
 * event handlers.
 */
using System;
using System.Collections.Generic;
using RALDATIA.Agent.RecognitionClient.Dto;

namespace RALDATIA.Agent.Services.Interfaces
{
    public class Person
    {
        public static string PropertyMask = "Mask";

        public Point[] FaceContour { get; set; }
        public Dictionary<string, object> Properties { get; set; }
    }

    public class RecognitionEventArgs<T> : EventArgs
    {
        public RecognitionResult<T> Result { get; }

        public RecognitionEventArgs(RecognitionResult<T> result)
        {
            Result = result;
        }
    }

    public class RecognitionResult<T>
    {
        public Size ImageSize { get; set; }
        public T Data { get; set; }
    }
}
