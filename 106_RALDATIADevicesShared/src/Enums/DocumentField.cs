namespace RALDATIA.Devices.Shared.Enums;

/// <summary>
/// Field of a scanned document; ScannedDocumentDto keys its data by the field name.
/// </summary>
public enum DocumentField
{
	DocumentNumber = 0,
	FirstName = 1,
	LastName = 2,
	MiddleName = 3,
	BirthDate = 4,
	IssueDate = 5,
	ExpiryDate = 6,
	Age = 7,
	Image = 8,
	NameRus = 9,
	NameLat = 10,

	ExpireDate = ExpiryDate,
	DOCUMENT_COMBINED_NUMBER = DocumentNumber,
	FIRST_NAME = FirstName,
	LAST_NAME = LastName,
	MIDDLE_NAME = MiddleName,
	DATE_BIRTH = BirthDate,
	AGE = Age,
	IMAGE = Image
}
