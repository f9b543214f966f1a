namespace RALDATIA.Devices.Shared.Enums;

/// <summary>
/// Kind of identity document. Upper-case names are the same kinds under the names other readers use.
/// </summary>
public enum DocumentType
{
	Undefined = 0,
	Passport = 1,
	IdCard = 2,
	DriverLicense = 3,
	Visa = 4,
	ForeignerPassport = 5,
	SNILS = 6,

	UNKNOWN = Undefined,
	INTERNATIONAL_PASSPORT = Passport,
	ID_CARD = IdCard,
	DRIVING_LICENSE = DriverLicense,
	VISA = Visa
}
