// Stand-in for Calrefen.Parse, Calrefen's MRZ parsing library (a plain stand-in: reads the
// two-line TD3 passport MRZ and checks its characters and check digits).
namespace Calrefen.Parse;

public enum MrzDocField
{
    DOC_NUMBER,
    PERSONAL_NAME1,
    PERSONAL_NAME2,
    BIRTH_DATE,
    EXPIRY_DATE
}

[Flags]
public enum MrzGetFlags
{
    MRZ_GET_DEFAULT = 0
}

public class ParseException : Exception
{
    public ParseException(string message) : base(message)
    {
    }
}

public sealed class MrzDescriptor : IDisposable
{
    private string[] _lines;

    public void ParseMrz(string mrz)
    {
        _lines = (mrz ?? string.Empty).Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries);
        if (_lines.Length != 2 || _lines.Any(l => l.Length != 44))
        {
            throw new ParseException("Not a TD3 MRZ");
        }
    }

    public string GetField(MrzDocField field, MrzGetFlags flags)
    {
        var lines = Lines;
        var names = lines[0][5..].Split("<<", 2);
        return field switch
        {
            MrzDocField.DOC_NUMBER => lines[1][..9].TrimEnd('<'),
            MrzDocField.PERSONAL_NAME1 => names[0].Replace('<', ' ').Trim(),
            MrzDocField.PERSONAL_NAME2 => names.Length > 1 ? names[1].Replace('<', ' ').Trim() : string.Empty,
            MrzDocField.BIRTH_DATE => lines[1][13..19],
            MrzDocField.EXPIRY_DATE => lines[1][21..27],
            _ => string.Empty
        };
    }

    public bool ValidateCharacters() => Lines.All(l => l.All(c => c == '<' || char.IsAsciiDigit(c) || char.IsAsciiLetterUpper(c)));

    public bool ValidateAllChecksums()
    {
        var l = Lines[1];
        return Check(l[..9], l[9]) && Check(l[13..19], l[19]) && Check(l[21..27], l[27])
               && Check(l[..10] + l[13..20] + l[21..43], l[43]);
    }

    public bool ValidateIcao() => ValidateCharacters() && ValidateAllChecksums();

    public void Dispose() => _lines = null;

    private string[] Lines => _lines ?? throw new ParseException("No MRZ parsed");

    private static bool Check(string data, char digit)
    {
        int[] weights = [7, 3, 1];
        var sum = 0;
        for (var i = 0; i < data.Length; i++)
        {
            var c = data[i];
            var value = char.IsAsciiDigit(c) ? c - '0' : char.IsAsciiLetterUpper(c) ? c - 'A' + 10 : 0;
            sum += value * weights[i % 3];
        }
        return sum % 10 == digit - '0';
    }
}
