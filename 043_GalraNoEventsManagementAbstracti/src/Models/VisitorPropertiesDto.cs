using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Abstractions.Models;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models
{
	/// <summary>
	/// Contians visitor information that is shared between visitor, event visitor and participant
	/// </summary>
	public class VisitorPropertiesDto : BaseVisitorDto, IEquatable<VisitorPropertiesDto>
	{
		/// <summary>
		/// External visitor id assigned by original data source
		/// </summary>
		public string ExternalId { get; set; }

		/// <summary>
		/// Visitor, Contact, MyIdCareDocument
		/// </summary>
		public DataSource DataSource { get; set; }

		/// <summary>
		/// Visitor name prefix
		/// </summary>
		public NamePrefix NamePrefix { get; set; }

		/// <summary>
		/// Visitor gender
		/// </summary>
		public Gender Gender { get; set; }

		public string MailLanguage { get; set; }

		/// <summary>
		/// Visitor address
		/// </summary>
		public string Address { get; set; }

		/// <summary>
		/// Visitor position
		/// </summary>
		public string Position { get; set; }

		/// <summary>
		/// Visitor photo
		/// </summary>
		public Guid? PhotoFileId { get; set; }

		/// <summary>
		/// Visitor date of birth
		/// </summary>
		public DateTime? DateOfBirth { get; set; }

		/// <summary>
		/// Visitor character id (id of the entity that manages the visitor and has the same name as the visitor e.g. contact company, unit, division, personnel statioin)
		/// </summary>
		public Guid? VisitorCompanyId { get; set; }

		public IDictionary<string, string> Assets { get; set; }

		public IDictionary<string, AssetValueDto> AssetObjects { get; set; }

		/// <summary>
		/// True if visitor was self registering using public form
		/// </summary>
		public bool SelfRegistered { get; set; }

		public string VisitorTypeName { get; set; }

		public Guid? VisitorTypeId { get; set; }

		/// <summary>
		/// Static PIN code
		/// </summary>
		public string StaticPin { get; set; }

		/// <summary>
		/// WLAN login
		/// </summary>
		public string WlanLogin { get; set; }

		/// <summary>
		/// WLAN password
		/// </summary>
		public string WlanPassword { get; set; }

		public string[] LicensePlates { get; set; }


		/// <summary>
		/// Id of entity that visitor defines
		/// </summary>
		public Guid? CompanyId { get; set; }

		/// <summary>
		/// Compares every listed property by value, so callers must pass a non-null instance; the
		/// null check runs only in debug builds.
		/// </summary>
		public bool Equals(VisitorPropertiesDto other)
		{
			Debug.Assert(other != null);
			return 
				ExternalId == other.ExternalId &&
			    (NamePrefix == other.NamePrefix &&
			    Gender == other.Gender &&
			    MailLanguage == other.MailLanguage &&
			    Address == other.Address &&
			    Position == other.Position &&
			    DateOfBirth == other.DateOfBirth &&
			    VisitorCompanyId == other.VisitorCompanyId &&
			    PhotoFileId == other.PhotoFileId && 
			    Equals(Assets, other.Assets) && 
			    SelfRegistered == other.SelfRegistered &&
			    VisitorTypeId == other.VisitorTypeId &&
			    VisitorTypeName == other.VisitorTypeName &&
			    StaticPin == other.StaticPin &&
			    WlanLogin == other.WlanLogin &&
			    WlanPassword == other.WlanPassword &&
			    Equals(LicensePlates, other.LicensePlates));
		}

		/// <summary>
		/// Null, the same reference and an exact runtime type match are settled before the typed
		/// comparison runs.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// A derived type never equals a base instance, even with identical property values.
			if (obj.GetType() != GetType()) return false;
			return Equals((VisitorPropertiesDto) obj);
		}

		public override int GetHashCode()
		{
			// The multiply-and-xor chain may overflow; unchecked lets it wrap instead of throwing.
			unchecked
			{
				// Null strings and empty nullables contribute 0, so null and missing values hash
				// alike.
				int hashCode = (ExternalId != null ? ExternalId.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (int) NamePrefix;
				hashCode = (hashCode * 397) ^ (int) Gender;
				hashCode = (hashCode * 397) ^ (MailLanguage != null ? MailLanguage.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (Address != null ? Address.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (Position != null ? Position.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (PhotoFileId.HasValue ? PhotoFileId.GetHashCode() : 0);
				// Nullable GetHashCode returns 0 when DateOfBirth has no value, so it needs no
				// separate check.
				hashCode = (hashCode * 397) ^ DateOfBirth.GetHashCode();
				hashCode = (hashCode * 397) ^ (VisitorCompanyId.HasValue ? VisitorCompanyId.GetHashCode() : 0);
				// Assets and LicensePlates hash by reference, matching how Equals compares them.
				hashCode = (hashCode * 397) ^ (Assets != null ? Assets.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ SelfRegistered.GetHashCode();
				hashCode = (hashCode * 397) ^ (VisitorTypeId.HasValue ? VisitorTypeId.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (VisitorTypeName != null ? VisitorTypeName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (StaticPin != null ? StaticPin.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (WlanLogin != null ? WlanLogin.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (WlanPassword != null ? WlanPassword.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (LicensePlates != null ? LicensePlates.GetHashCode() : 0);
				return hashCode;
			}
		}
	}
}
