using System.Collections.Generic;
using System.Globalization;

namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// One command for the virtual keyboard process. It goes over the keyboard's named pipe, or,
    /// when no keyboard process runs, as its command line (<see cref="ConvertToString"/>).
    /// Param carries the position "left!top!width!height" or the language to switch to.
    /// </summary>
    public class ControlVkCommand
    {
        public ControlVkCommandType Command { get; set; }
        public string Param { get; set; }
        public string Language { get; set; }
        public double Zoom { get; set; } = 1;
        public Movable Movable { get; set; }
        public Position Position { get; set; }
        public State State { get; set; }
        public string FillColor { get; set; }
        public string KeyColor { get; set; }
        public string TextColor { get; set; }
        public string ActiveTextColor { get; set; }
        public string ActiveKeyColor { get; set; }

        public static ControlVkCommand Create(CreateKeyboardDto dto, int left, int top, int width, int height)
        {
            var command = new ControlVkCommand
            {
                Command = ControlVkCommandType.Create,
                Param = PositionParam(left, top, width, height),
                Language = dto.Language,
                Zoom = dto.Zoom,
                Movable = dto.Movable,
                Position = dto.Position,
                State = dto.State,
            };
            command.SetColors(dto);
            return command;
        }

        public static ControlVkCommand Close() => new ControlVkCommand { Command = ControlVkCommandType.Close };

        public static ControlVkCommand Open() => new ControlVkCommand { Command = ControlVkCommandType.Open };

        public static ControlVkCommand Hide() => new ControlVkCommand { Command = ControlVkCommandType.Hide };

        public static ControlVkCommand Exit() => new ControlVkCommand { Command = ControlVkCommandType.Exit };

        public static ControlVkCommand SetLanguage(string language) =>
            new ControlVkCommand { Command = ControlVkCommandType.SetLanguage, Param = language, Language = language };

        public static ControlVkCommand SetTheme(KeyboardThemeDto theme)
        {
            var command = new ControlVkCommand { Command = ControlVkCommandType.SetTheme };
            command.SetColors(theme);
            return command;
        }

        public static ControlVkCommand AdjustPosition(int left, int top, int width, int height) =>
            new ControlVkCommand { Command = ControlVkCommandType.AdjustPosition, Param = PositionParam(left, top, width, height) };

        /// <summary>
        /// Command line for a new keyboard process: "--Name value" pairs, enums as numbers, empty
        /// values left out.
        /// </summary>
        public string ConvertToString()
        {
            var args = new List<string>();
            void Add(string name, string value)
            {
                if (!string.IsNullOrEmpty(value))
                    args.Add($"--{name} \"{value}\"");
            }

            Add(nameof(Command), ((int)Command).ToString(CultureInfo.InvariantCulture));
            Add(nameof(Param), Param);
            Add(nameof(Language), Language);
            Add(nameof(Zoom), Zoom.ToString(CultureInfo.InvariantCulture));
            Add(nameof(Movable), ((int)Movable).ToString(CultureInfo.InvariantCulture));
            Add(nameof(Position), ((int)Position).ToString(CultureInfo.InvariantCulture));
            Add(nameof(State), ((int)State).ToString(CultureInfo.InvariantCulture));
            Add(nameof(FillColor), FillColor);
            Add(nameof(KeyColor), KeyColor);
            Add(nameof(TextColor), TextColor);
            Add(nameof(ActiveTextColor), ActiveTextColor);
            Add(nameof(ActiveKeyColor), ActiveKeyColor);
            return string.Join(" ", args);
        }

        private void SetColors(KeyboardThemeDto theme)
        {
            FillColor = theme?.FillColor;
            KeyColor = theme?.KeyColor;
            TextColor = theme?.TextColor;
            ActiveTextColor = theme?.ActiveTextColor;
            ActiveKeyColor = theme?.ActiveKeyColor;
        }

        private static string PositionParam(int left, int top, int width, int height) => $"{left}!{top}!{width}!{height}";
    }
}
