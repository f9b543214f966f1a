/*
 * Data shapes for a mask recognition response: metadata holding the image size, and an array of
 * predictions, each pairing a confidence value with a face contour of integer points.
 */
namespace RALDATIA.Agent.RecognitionClient.Dto
{
    public class MaskRecognitionDto
    {
        public Meta Meta { get; set; }

        public Prediction[] Prediction { get; set; }


    }

    public class Meta
    {
        public Size Size { get; set; }
    }

    public class Prediction
    {
        public double Confidence { get; set; }

        public Point[] FaceContour { get; set; }
    }

    public class Point
    {
        public int X { get; set; }

        public int Y { get; set; }
    }

    public class Size
    {
        public int Height { get; set; }

        public int Width { get; set; }
    }
}
