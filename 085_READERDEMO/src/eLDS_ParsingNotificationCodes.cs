/*
 * Declares one int-based enum of parsing notification codes, one named constant per check result,
 * grouped by the topics in their names: certificate, COM and application, signed data and signer
 * info, MRZ, biometrics, security infos and card-verifiable certificates. The members carry no
 * behaviour, and only their numeric value identifies them once cast to or from int, so values must
 * stay stable while names and listing order may change. Members are listed by topic, not in
 * numeric order, and several groups interleave in value. A new value therefore has to be checked
 * against the whole list. C# accepts two members with the same value without error, and
 * Enum.GetName or ToString then returns only one of the names.
 */
using System;
using System.Runtime.InteropServices;

namespace READERDEMO
{
    /// <summary>
    /// GuidAttribute from System.Runtime.InteropServices fixes the GUID that COM sees for this
    /// enum, so changing it gives COM clients a different type identity.
    /// </summary>
    [Guid("F4CD5CCB-3E52-42A7-9FCA-D60E8E7557CD")]
    public enum eLDS_ParsingNotificationCodes
    {
        /// <summary>
        /// Most values are written as negative decimals because the underlying type is int and
        /// their 32-bit pattern has the top bit set. For example, -1879048191 is 0x90000001 read as
        /// unsigned. This ASN certificate block runs from 0x90000001 to 0x90000017 with gaps;
        /// 0x90000007 is one of them.
        /// </summary>
        ntfLDS_ASN_Certificate_IncorrectVersion = -1879048191,
        ntfLDS_ASN_Certificate_NonMatchingSignatureAlgorithm = -1879048190,
        ntfLDS_ASN_Certificate_IncorrectTimeCoding = -1879048189,
        ntfLDS_ASN_Certificate_IncorrectUseOfGeneralizedTime = -1879048188,
        ntfLDS_ASN_Certificate_EmptyIssuer = -1879048187,
        ntfLDS_ASN_Certificate_EmptySubject = -1879048186,
        ntfLDS_ASN_Certificate_UnsupportedCriticalExtension = -1879048184,
        ntfLDS_ASN_Certificate_ForcedDefaultCSCARole = -1879048178,
        ntfLDS_ASN_Certificate_ForcedDefaultDSRole = -1879048177,
        ntfLDS_ASN_Certificate_IncorrectIssuerSubjectDS = -1879048176,
        ntfLDS_ASN_Certificate_DuplicatingExtensions = -1879048169,
        /// <summary>
        /// The ICAO certificate block starts at 0x90000200, which is -1879048192 + 512, and climbs
        /// by one per member. It skips 0x90000227 and 0x90000231. It continues at 0x9000024E with
        /// the members listed at the end of the enum.
        /// </summary>
        ntfLDS_ICAO_Certificate_Version_Missed = -1879047680,
        ntfLDS_ICAO_Certificate_Version_Incorrect = -1879047679,
        ntfLDS_ICAO_Certificate_Issuer_Country_Missed = -1879047678,
        ntfLDS_ICAO_Certificate_Issuer_CommonName_Missed = -1879047677,
        ntfLDS_ICAO_Certificate_Issuer_CountryNonCompliant = -1879047676,
        ntfLDS_ICAO_Certificate_Subject_Country_Missed = -1879047675,
        ntfLDS_ICAO_Certificate_Subject_CommonName_Missed = -1879047674,
        ntfLDS_ICAO_Certificate_Subject_CountryNonCompliant = -1879047673,
        ntfLDS_ICAO_Certificate_UsingNonCompliantData = -1879047672,
        ntfLDS_ICAO_Certificate_UnsupportedSignatureAlgorithm = -1879047671,
        ntfLDS_ICAO_Certificate_UnsupportedPublicKeyAlgorithm = -1879047670,
        ntfLDS_ICAO_Certificate_MissedExtensions = -1879047669,
        ntfLDS_ICAO_Certificate_Validity = -1879047668,
        ntfLDS_ICAO_Certificate_Ext_UsingNonCompliantData = -1879047667,
        ntfLDS_ICAO_Certificate_Ext_KeyUsage_Missed = -1879047666,
        ntfLDS_ICAO_Certificate_Ext_KeyUsage_NotCritical = -1879047665,
        ntfLDS_ICAO_Certificate_Ext_KeyUsage_IncorrectData = -1879047664,
        ntfLDS_ICAO_Certificate_Ext_BasicC_Missed = -1879047663,
        ntfLDS_ICAO_Certificate_Ext_BasicC_IncorrectUsage1 = -1879047662,
        ntfLDS_ICAO_Certificate_Ext_BasicC_IncorrectUsage2 = -1879047661,
        ntfLDS_ICAO_Certificate_Ext_BasicC_NotCritical = -1879047660,
        ntfLDS_ICAO_Certificate_Ext_BasicC_IncorrectData = -1879047659,
        ntfLDS_ICAO_Certificate_Ext_BasicC_PathLenC_Missed = -1879047658,
        ntfLDS_ICAO_Certificate_Ext_BasicC_PathLenC_Incorrect = -1879047657,
        ntfLDS_ICAO_Certificate_Ext_ExtKeyUsage_NotCritical = -1879047656,
        ntfLDS_ICAO_Certificate_Ext_ExtKeyUsage_IncorrectUsage = -1879047655,
        ntfLDS_ICAO_Certificate_Ext_ExtKeyUsage_IncorrectData = -1879047654,
        ntfLDS_ICAO_Certificate_Ext_AuthKeyID_Missed = -1879047653,
        ntfLDS_ICAO_Certificate_Ext_AuthKeyID_IncorrectData = -1879047652,
        ntfLDS_ICAO_Certificate_Ext_AuthKeyID_KeyID_Missed = -1879047651,
        ntfLDS_ICAO_Certificate_Ext_SubjectKeyID_Missed = -1879047650,
        ntfLDS_ICAO_Certificate_Ext_SubjectKeyID_IncorrectData = -1879047649,
        ntfLDS_ICAO_Certificate_Ext_PrivateKeyUP_Missed = -1879047648,
        ntfLDS_ICAO_Certificate_Ext_PrivateKeyUP_IncorrectData = -1879047647,
        ntfLDS_ICAO_Certificate_Ext_PrivateKeyUP_Empty = -1879047646,
        ntfLDS_ICAO_Certificate_Ext_SubjectAltName_Missed = -1879047645,
        ntfLDS_ICAO_Certificate_Ext_SubjectAltName_IncorrectData = -1879047644,
        ntfLDS_ICAO_Certificate_Ext_SubjectAltName_Empty = -1879047643,
        ntfLDS_ICAO_Certificate_Ext_SubjectAltName_NonCompliant = -1879047642,
        ntfLDS_ICAO_Certificate_Ext_SubjectAltName_Critical = -1879047640,
        ntfLDS_ICAO_Certificate_Ext_SubjectAltName_DN_Empty = -1879047639,
        ntfLDS_ICAO_Certificate_Ext_SubjectAltName_DN_Incorrect = -1879047638,
        ntfLDS_ICAO_Certificate_Ext_SubjectAltName_DN_NonCompliant = -1879047637,
        ntfLDS_ICAO_Certificate_Ext_IssuerAltName_Missed = -1879047636,
        ntfLDS_ICAO_Certificate_Ext_IssuerAltName_IncorrectData = -1879047635,
        ntfLDS_ICAO_Certificate_Ext_IssuerAltName_Empty = -1879047634,
        ntfLDS_ICAO_Certificate_Ext_IssuerAltName_NonCompliant = -1879047633,
        ntfLDS_ICAO_Certificate_Ext_IssuerAltName_Critical = -1879047631,
        ntfLDS_ICAO_Certificate_Ext_IssuerAltName_DN_Empty = -1879047630,
        ntfLDS_ICAO_Certificate_Ext_IssuerAltName_DN_Incorrect = -1879047629,
        ntfLDS_ICAO_Certificate_Ext_IssuerAltName_DN_NonCompliant = -1879047628,
        ntfLDS_ICAO_Certificate_Ext_DocTypeList_Missed = -1879047627,
        ntfLDS_ICAO_Certificate_Ext_DocTypeList_IncorrectData = -1879047626,
        ntfLDS_ICAO_Certificate_Ext_DocTypeList_Version = -1879047625,
        ntfLDS_ICAO_Certificate_Ext_DocTypeList_DocTypes = -1879047624,
        ntfLDS_ICAO_Certificate_Ext_DocTypeList_DocTypes_Empty = -1879047623,
        ntfLDS_ICAO_Certificate_Ext_CertPolicies_IncorrectData = -1879047622,
        ntfLDS_ICAO_Certificate_Ext_CertPolicies_Empty = -1879047621,
        ntfLDS_ICAO_Certificate_Ext_CertPolicies_PolicyID_Missed = -1879047620,
        ntfLDS_ICAO_Certificate_Ext_CRLDistPoint_Missed = -1879047619,
        ntfLDS_ICAO_Certificate_Ext_CRLDistPoint_IncorrectData = -1879047618,
        ntfLDS_ICAO_Certificate_Ext_CRLDistPoint_Empty = -1879047617,
        ntfLDS_ICAO_Certificate_Ext_CRLDistPoint_PointMissed = -1879047616,
        ntfLDS_ICAO_Certificate_SN_NonCompliant = -1879047615,
        ntfLDS_ICAO_Certificate_Issuer_SN_NonCompliant = -1879047614,
        ntfLDS_ICAO_Certificate_Subject_SN_NonCompliant = -1879047613,
        ntfLDS_ICAO_Certificate_Issuer_AttributeNonCompliant = -1879047612,
        ntfLDS_ICAO_Certificate_Subject_AttributeNonCompliant = -1879047611,
        ntfLDS_ICAO_Certificate_IssuerSubject_Country_NonMatching = -1879047610,
        ntfLDS_ICAO_Certificate_Ext_CSCA_AltNames_NonMatching = -1879047609,
        ntfLDS_ICAO_Certificate_Ext_NameChange_IncorrectData = -1879047608,
        ntfLDS_ICAO_Certificate_Ext_NameChange_NonCompliant = -1879047607,
        ntfLDS_ICAO_Certificate_Ext_NameChange_Critical = -1879047606,
        ntfLDS_ICAO_Certificate_Ext_DocTypeList_NonCompliant = -1879047605,
        ntfLDS_ICAO_Certificate_Ext_DocTypeList_Critical = -1879047604,
        ntfLDS_ICAO_Certificate_Ext_Optional_Critical = -1879047603,
        /// <summary>
        /// The COM members sit at 0x90000020 to 0x90000026, between the ASN certificate block and
        /// the application block. They are numerically lower than the ICAO certificate members
        /// listed above them.
        /// </summary>
        ntfLDS_ICAO_COM_LDS_Version_Incorrect = -1879048160,
        ntfLDS_ICAO_COM_LDS_Version_Missing = -1879048159,
        ntfLDS_ICAO_COM_Unicode_Version_Incorrect = -1879048158,
        ntfLDS_ICAO_COM_Unicode_Version_Missing = -1879048157,
        ntfLDS_ICAO_COM_DGPM_Incorrect = -1879048156,
        ntfLDS_ICAO_COM_DGPM_Missing = -1879048155,
        ntfLDS_ICAO_COM_DGPM_Unexpected = -1879048154,
        /// <summary>
        /// The application version members use 0x90000030 to 0x90000033, since -1879048144 is
        /// -1879048192 + 48.
        /// </summary>
        ntfLDS_ICAO_Application_LDSVersion_Unsupported = -1879048144,
        ntfLDS_ICAO_Application_UnicodeVersion_Unsupported = -1879048143,
        ntfLDS_ICAO_Application_LDSVersion_Inconsistent = -1879048142,
        ntfLDS_ICAO_Application_UnicodeVersion_Inconsistent = -1879048141,
        /// <summary>
        /// This member is 0x90000100, while the two ASN SignedData members after it jump to
        /// 0x900001A0 and 0x900001A1. The ASN and ICAO SignedData members thus share one numeric
        /// region without being adjacent.
        /// </summary>
        ntfLDS_ASN_SignedData_OID_Incorrect = -1879047936,
        ntfLDS_ASN_SignedData_Version_Incorrect = -1879047776,
        ntfLDS_ASN_SignedData_ContentOID_Incorrect = -1879047775,
        /// <summary>
        /// These three take 0x90000101 to 0x90000103, directly after the OID member's 0x90000100.
        /// The multiple-entries member at 0x90000109 leaves room for the LDSObject members at
        /// 0x90000104 to 0x90000108, which are listed further down.
        /// </summary>
        ntfLDS_ICAO_SignedData_Version_Incorrect = -1879047935,
        ntfLDS_ICAO_SignedData_DigestAlgorithms_Empty = -1879047934,
        ntfLDS_ICAO_SignedData_DigestAlgorithms_Unsupported = -1879047933,
        ntfLDS_ICAO_SignedData_SignerInfos_MultipleEntries = -1879047927,
        /// <summary>
        /// The certificates and CRLs members form their own block at 0x900001B0 to 0x900001B2.
        /// </summary>
        ntfLDS_ICAO_SignedData_Certificates_Missed = -1879047760,
        ntfLDS_ICAO_SignedData_Certificates_Empty = -1879047759,
        ntfLDS_ICAO_SignedData_CRLs_IncorrectUsage = -1879047758,
        /// <summary>
        /// -1879047932 is 0x90000104. These five values fill the gap between the ICAO SignedData
        /// members at 0x90000103 and 0x90000109.
        /// </summary>
        ntfLDS_ICAO_LDSObject_IncorrectContentOID = -1879047932,
        ntfLDS_ICAO_LDSObject_DGNumber_Incorrect = -1879047931,
        ntfLDS_ICAO_LDSObject_DGHash_Missing = -1879047930,
        ntfLDS_ICAO_LDSObject_DGHash_Extra = -1879047929,
        ntfLDS_ICAO_LDSObject_Version_Incorrect = -1879047928,
        /// <summary>
        /// The list version members are spaced eight apart: 0x900001C0, 0x900001C8, 0x900001D0 and
        /// 0x900001D8. That is -1879047744 plus 0, 8, 16 and 24.
        /// </summary>
        ntfLDS_ICAO_MasterList_Version_Incorrect = -1879047744,
        ntfLDS_ICAO_DeviationList_Version_Incorrect = -1879047736,
        ntfLDS_BSI_DefectList_Version_Incorrect = -1879047728,
        ntfLDS_BSI_BlackList_Version_Incorrect = -1879047720,
        /// <summary>
        /// The SignerInfo members run from 0x9000010A to 0x90000112, and 0x90000113 and 0x90000114
        /// are unused. The signing-time members below resume at 0x9000011B, after the Auth and
        /// image-format members take 0x90000115 to 0x9000011A.
        /// </summary>
        ntfLDS_ASN_SignerInfo_Version_Incorrect = -1879047926,
        ntfLDS_ASN_SignerInfo_SID_IncorrectChoice = -1879047925,
        ntfLDS_ASN_SignerInfo_SID_DigestAlgorithmNotListed = -1879047924,
        ntfLDS_ASN_SignerInfo_MessageDigestAttr_Missing = -1879047923,
        ntfLDS_ASN_SignerInfo_MessageDigestAttr_Data = -1879047922,
        ntfLDS_ASN_SignerInfo_MessageDigestAttr_Value = -1879047921,
        ntfLDS_ASN_SignerInfo_ContentTypeAttr_Missing = -1879047920,
        ntfLDS_ASN_SignerInfo_ContentTypeAttr_Data = -1879047919,
        ntfLDS_ASN_SignerInfo_ContentTypeAttr_Value = -1879047918,
        ntfLDS_ASN_SignerInfo_SigningTimeAttr_Missing = -1879047909,
        ntfLDS_ASN_SignerInfo_SigningTimeAttr_Data = -1879047908,
        ntfLDS_ASN_SignerInfo_SigningTimeAttr_Value = -1879047907,
        ntfLDS_ASN_SignerInfo_ListContentDescriptionAttr_Missing = -1879047906,
        ntfLDS_ASN_SignerInfo_ListContentDescriptionAttr_Data = -1879047905,
        /// <summary>
        /// The Auth SignerInfo certificate members are 0x90000115 to 0x90000119. The MLSignerInfo
        /// members further down repeat these low bits with 0x02000000 added; for example,
        /// -1845493483 is 0x92000115.
        /// </summary>
        ntfLDS_Auth_SignerInfo_Certificate_Validity = -1879047915,
        ntfLDS_Auth_SignerInfo_Certificate_RootIsNotTrusted = -1879047914,
        ntfLDS_Auth_SignerInfo_Certificate_CantFindCSCA = -1879047913,
        ntfLDS_Auth_SignerInfo_Certificate_Revoked = -1879047912,
        ntfLDS_Auth_SignerInfo_Certificate_SignatureInvalid = -1879047911,
        /// <summary>
        /// This member sits at 0x9000011A, between the Auth members and the signing-time attribute
        /// members, despite its different prefix.
        /// </summary>
        ntfLDS_UnsupportedImageFormat = -1879047910,
        /// <summary>
        /// The MRZ members are the only positive values in the enum. 139272 is 0x00022008, and the
        /// block runs to 0x00022019 with 139275 and 139276 unused. An unlisted int such as 0 can
        /// still be cast to this enum in C#, and ToString then prints the number.
        /// </summary>
        ntfLDS_MRZ_DocumentType_Unknown = 139272,
        ntfLDS_MRZ_IssuingState_SyntaxError = 139273,
        ntfLDS_MRZ_Name_IsVoid = 139274,
        ntfLDS_MRZ_Number_IncorrectChecksum = 139277,
        ntfLDS_MRZ_Nationality_SyntaxError = 139278,
        ntfLDS_MRZ_DOB_SyntaxError = 139279,
        ntfLDS_MRZ_DOB_Error = 139280,
        ntfLDS_MRZ_DOB_IncorrectChecksum = 139281,
        ntfLDS_MRZ_Sex_Incorrect = 139282,
        ntfLDS_MRZ_DOE_SyntaxError = 139283,
        ntfLDS_MRZ_DOE_Error = 139284,
        ntfLDS_MRZ_DOE_IncorrectChecksum = 139285,
        ntfLDS_MRZ_OptionalData_IncorrectChecksum = 139286,
        ntfLDS_MRZ_IncorrectChecksum = 139287,
        ntfLDS_MRZ_Incorrect = 139288,
        ntfLDS_MRZ_CountryCode_VisualMrz_NonMatching = 139289,
        /// <summary>
        /// The biometric format members step by 65536 rather than by one. -1878982656 is 0x90010000
        /// and the next is 0x90020000, up to 0x900C0000 for the data-incorrect member, so the low
        /// 16 bits stay zero in this block.
        /// </summary>
        ntfLDS_Biometrics_FormatOwner_Missing = -1878982656,
        ntfLDS_Biometrics_FormatOwner_Incorrect = -1878917120,
        ntfLDS_Biometrics_FormatType_Missing = -1878851584,
        ntfLDS_Biometrics_FormatType_Incorrect = -1878786048,
        ntfLDS_Biometrics_Type_Incorrect = -1878720512,
        ntfLDS_Biometrics_SubType_Missing = -1878654976,
        ntfLDS_Biometrics_SubType_Incorrect = -1878589440,
        ntfLDS_Biometrics_BDB_Image_Missing = -1878523904,
        ntfLDS_Biometrics_BDB_FormatID_Incorrect = -1878458368,
        ntfLDS_Biometrics_BDB_Version_Incorrect = -1878392832,
        ntfLDS_Biometrics_BDB_DataLength_Incorrect = -1878327296,
        ntfLDS_Biometrics_BDB_Data_Incorrect = -1878261760,
        /// <summary>
        /// The BDB data members restart at 0x90100000, which is -1879048192 + 16 * 65536. This
        /// leaves 0x900D0000 to 0x900F0000 unused, and the block runs to 0x901A0000.
        /// </summary>
        ntfLDS_Biometrics_BDB_Data_Gender = -1877999616,
        ntfLDS_Biometrics_BDB_Data_EyeColor = -1877934080,
        ntfLDS_Biometrics_BDB_Data_HairColor = -1877868544,
        ntfLDS_Biometrics_BDB_Data_PoseAngle_Yaw = -1877803008,
        ntfLDS_Biometrics_BDB_Data_PoseAngle_Pitch = -1877737472,
        ntfLDS_Biometrics_BDB_Data_PoseAngle_Roll = -1877671936,
        ntfLDS_Biometrics_BDB_Data_PoseAngleU_Yaw = -1877606400,
        ntfLDS_Biometrics_BDB_Data_PoseAngleU_Pitch = -1877540864,
        ntfLDS_Biometrics_BDB_Data_PoseAngleU_Roll = -1877475328,
        ntfLDS_Biometrics_BDB_Data_FaceImageType = -1877409792,
        ntfLDS_Biometrics_BDB_Data_ImageDataType = -1877344256,
        /// <summary>
        /// The RB members use the 0x92000000 range. The first four step by 65536, from 0x92010000
        /// to 0x92040000.
        /// </summary>
        ntfLDS_Biometrics_RB_Data_Incorrect = -1845428224,
        ntfLDS_Biometrics_RB_Item_Incorrect = -1845362688,
        ntfLDS_Biometrics_RB_Item_Missing = -1845297152,
        ntfLDS_Biometrics_RB_Item_Unexpected = -1845231616,
        /// <summary>
        /// From here the RB members sit under 0x92050000 and step in the low byte. Each sub-area
        /// starts on a multiple of 16, for example RID at 0x92050010, ImageR at 0x92050020 and
        /// image items at 0x92050030.
        /// </summary>
        ntfLDS_Biometrics_RB_RID_Incorrect = -1845166064,
        ntfLDS_Biometrics_RB_ImageR_Incorrect = -1845166048,
        ntfLDS_Biometrics_RB_Image_Item_Incorrect = -1845166032,
        ntfLDS_Biometrics_RB_Image_Item_Missing = -1845166031,
        ntfLDS_Biometrics_RB_Image_Item_Unexpected = -1845166030,
        /// <summary>
        /// The 19 image info members run from 0x92050040 to 0x92050052, spilling past the next
        /// multiple of 16. The capture members therefore start at 0x92050060 rather than
        /// 0x92050050.
        /// </summary>
        ntfLDS_Biometrics_RB_Image_Info_Item_Incorrect = -1845166016,
        ntfLDS_Biometrics_RB_Image_Info_Item_Missing = -1845166015,
        ntfLDS_Biometrics_RB_Image_Info_Item_Unexpected = -1845166014,
        ntfLDS_Biometrics_RB_Image_Info_Format_Incorrect = -1845166013,
        ntfLDS_Biometrics_RB_Image_Info_Format_Unsupported = -1845166012,
        ntfLDS_Biometrics_RB_Image_Info_Kind_Incorrect = -1845166011,
        ntfLDS_Biometrics_RB_Image_Info_Kind_Unsupported = -1845166010,
        ntfLDS_Biometrics_RB_Image_Info_PostAPB_Incorrect = -1845166009,
        ntfLDS_Biometrics_RB_Image_Info_LossyTA_Incorrect = -1845166008,
        ntfLDS_Biometrics_RB_Image_Info_LossyTA_Unsupported = -1845166007,
        ntfLDS_Biometrics_RB_Image_Info_Cam2Subj_Unsupported = -1845166006,
        ntfLDS_Biometrics_RB_Image_Info_SensDiag_Unsupported = -1845166005,
        ntfLDS_Biometrics_RB_Image_Info_LensF_Unsupported = -1845166004,
        ntfLDS_Biometrics_RB_Image_Info_ImSize_Incorrect = -1845166003,
        ntfLDS_Biometrics_RB_Image_Info_ImSize_Unsupported = -1845166002,
        ntfLDS_Biometrics_RB_Image_Info_ImMeas_Incorrect = -1845166001,
        ntfLDS_Biometrics_RB_Image_Info_Color_Incorrect = -1845166000,
        ntfLDS_Biometrics_RB_Image_Info_Color_Unsupported = -1845165999,
        ntfLDS_Biometrics_RB_Image_Info_ColorMap_Incorrect = -1845165998,
        ntfLDS_Biometrics_RB_Image_Capt_Item_Incorrect = -1845165984,
        ntfLDS_Biometrics_RB_Image_Capt_Item_Unexpected = -1845165983,
        ntfLDS_Biometrics_RB_Image_Capt_Spectral_Unsupported = -1845165982,
        ntfLDS_Biometrics_RB_Image_Capt_TechCode_Incorrect = -1845165981,
        ntfLDS_Biometrics_RB_Image_Capt_TechCode_Unsupported = -1845165980,
        /// <summary>
        /// The date members are 0x92050070 to 0x92050073, and the quality members follow at
        /// 0x92050080 to 0x92050089.
        /// </summary>
        ntfLDS_Biometrics_RB_Date_Item_Incorrect = -1845165968,
        ntfLDS_Biometrics_RB_Date_Item_Missing = -1845165967,
        ntfLDS_Biometrics_RB_Date_Item_Unexpected = -1845165966,
        ntfLDS_Biometrics_RB_Date_Incorrect = -1845165965,
        ntfLDS_Biometrics_RB_Quality_Item_Incorrect = -1845165952,
        ntfLDS_Biometrics_RB_Quality_Item_Missing = -1845165951,
        ntfLDS_Biometrics_RB_Quality_Item_Unexpected = -1845165950,
        ntfLDS_Biometrics_RB_Quality_AlgID_Item_Incorrect = -1845165949,
        ntfLDS_Biometrics_RB_Quality_SoE_Item_Incorrect = -1845165948,
        ntfLDS_Biometrics_RB_Quality_Score_Item_Incorrect = -1845165947,
        ntfLDS_Biometrics_RB_Quality_Error_Item_Incorrect = -1845165946,
        ntfLDS_Biometrics_RB_Quality_Error_Item_Unsupported = -1845165945,
        /// <summary>
        /// The PAD members run from 0x92050090 to 0x920500A6, which is 23 values spanning two
        /// 16-value slots, so session ID lands at 0x920500B0.
        /// </summary>
        ntfLDS_Biometrics_RB_PAD_Item_Incorrect = -1845165936,
        ntfLDS_Biometrics_RB_PAD_Item_Unexpected = -1845165935,
        ntfLDS_Biometrics_RB_PAD_Decision_Item_Incorrect = -1845165934,
        ntfLDS_Biometrics_RB_PAD_Decision_Item_Unsupported = -1845165933,
        ntfLDS_Biometrics_RB_PAD_Score_Item_Incorrect = -1845165932,
        ntfLDS_Biometrics_RB_PAD_Score_RegID_Item_Incorrect = -1845165931,
        ntfLDS_Biometrics_RB_PAD_SoE_Item_Incorrect = -1845165930,
        ntfLDS_Biometrics_RB_PAD_SoE_Score_Item_Incorrect = -1845165929,
        ntfLDS_Biometrics_RB_PAD_SoE_Error_Item_Incorrect = -1845165928,
        ntfLDS_Biometrics_RB_PAD_SoE_Error_Item_Unsupported = -1845165927,
        ntfLDS_Biometrics_RB_PAD_ExtData_Item_Incorrect = -1845165926,
        ntfLDS_Biometrics_RB_PAD_ExtData_Type_Item_Incorrect = -1845165925,
        ntfLDS_Biometrics_RB_PAD_Context_Item_Incorrect = -1845165924,
        ntfLDS_Biometrics_RB_PAD_Context_Item_Unsupported = -1845165923,
        ntfLDS_Biometrics_RB_PAD_SLevel_Item_Incorrect = -1845165922,
        ntfLDS_Biometrics_RB_PAD_SLevel_Item_Unsupported = -1845165921,
        ntfLDS_Biometrics_RB_PAD_RiskLevel_Item_Incorrect = -1845165920,
        ntfLDS_Biometrics_RB_PAD_Criteria_Item_Incorrect = -1845165919,
        ntfLDS_Biometrics_RB_PAD_Criteria_Item_Unsupported = -1845165918,
        ntfLDS_Biometrics_RB_PAD_Date_Item_Incorrect = -1845165917,
        ntfLDS_Biometrics_RB_PAD_Date_Item_Missing = -1845165916,
        ntfLDS_Biometrics_RB_PAD_Date_Item_Unexpected = -1845165915,
        ntfLDS_Biometrics_RB_PAD_Date_Incorrect = -1845165914,
        ntfLDS_Biometrics_RB_SessionID_Incorrect = -1845165904,
        /// <summary>
        /// The derived member and the device block start at 0x920500C0 and 0x920500D0, each on its
        /// own multiple of 16.
        /// </summary>
        ntfLDS_Biometrics_RB_Derived_Incorrect = -1845165888,
        ntfLDS_Biometrics_RB_Device_Incorrect = -1845165872,
        ntfLDS_Biometrics_RB_Device_Item_Unexpected = -1845165871,
        ntfLDS_Biometrics_RB_Device_ModelID_Item_Incorrect = -1845165870,
        ntfLDS_Biometrics_RB_Device_CertID_Item_Incorrect = -1845165869,
        /// <summary>
        /// The 15 metadata members fill 0x920500E0 to 0x920500EE.
        /// </summary>
        ntfLDS_Biometrics_RB_Metadata_Item_Incorrect = -1845165856,
        ntfLDS_Biometrics_RB_Metadata_Item_Unexpected = -1845165855,
        ntfLDS_Biometrics_RB_Metadata_Gender_Item_Incorrect = -1845165854,
        ntfLDS_Biometrics_RB_Metadata_Gender_Item_Unsupported = -1845165853,
        ntfLDS_Biometrics_RB_Metadata_Eye_Item_Incorrect = -1845165852,
        ntfLDS_Biometrics_RB_Metadata_Eye_Item_Unsupported = -1845165851,
        ntfLDS_Biometrics_RB_Metadata_Hair_Item_Incorrect = -1845165850,
        ntfLDS_Biometrics_RB_Metadata_Hair_Item_Unsupported = -1845165849,
        ntfLDS_Biometrics_RB_Metadata_Height_Item_Incorrect = -1845165848,
        ntfLDS_Biometrics_RB_Metadata_Props_Item_Incorrect = -1845165847,
        ntfLDS_Biometrics_RB_Metadata_Props_Item_Unexpected = -1845165846,
        ntfLDS_Biometrics_RB_Metadata_Express_Item_Incorrect = -1845165845,
        ntfLDS_Biometrics_RB_Metadata_Express_Item_Unexpected = -1845165844,
        ntfLDS_Biometrics_RB_Metadata_Pose_Item_Incorrect = -1845165843,
        ntfLDS_Biometrics_RB_Metadata_Pose_Item_Unexpected = -1845165842,
        /// <summary>
        /// The landmark members take 0x920500F0 to 0x920500F7, the last 16-value slot below
        /// 0x92050100.
        /// </summary>
        ntfLDS_Biometrics_RB_LandMark_Item_Incorrect = -1845165840,
        ntfLDS_Biometrics_RB_LandMark_Item_Missing = -1845165839,
        ntfLDS_Biometrics_RB_LandMark_Item_Unexpected = -1845165838,
        ntfLDS_Biometrics_RB_LandMark_Kind_Item_Incorrect = -1845165837,
        ntfLDS_Biometrics_RB_LandMark_Mpeg4_Item_Incorrect = -1845165836,
        ntfLDS_Biometrics_RB_LandMark_Mpeg4_Item_Unsupported = -1845165835,
        ntfLDS_Biometrics_RB_LandMark_AntrL_Item_Incorrect = -1845165834,
        ntfLDS_Biometrics_RB_LandMark_Coord_Item_Incorrect = -1845165833,
        /// <summary>
        /// The security-info members use 0x91000000, since -1862270976 is -1879048192 + 16777216.
        /// This block runs to 0x9100000E.
        /// </summary>
        ntfLDS_SI_PACE_Info_UnsupportedStdParameters = -1862270976,
        ntfLDS_SI_PACE_Info_DeprecatedVersion = -1862270975,
        ntfLDS_SI_PACE_DomainParams_UsingStdRef = -1862270974,
        ntfLDS_SI_PACE_DomainParams_UnsupportedAlgorithm = -1862270973,
        ntfLDS_SI_CA_Info_IncorrectVersion = -1862270972,
        ntfLDS_SI_CA_PublicKey_UnsupportedAlgorithm = -1862270971,
        ntfLDS_SI_CA_DomainParams_UnsupportedAlgorithm = -1862270970,
        ntfLDS_SI_TA_Info_IncorrectVersion = -1862270969,
        ntfLDS_SI_TA_Info_FileIDForVersion2 = -1862270968,
        ntfLDS_SI_eIDSecurity_UnsupportedDigestAlgorithm = -1862270967,
        ntfLDS_SI_RI_Info_IncorrectVersion = -1862270966,
        ntfLDS_SI_RI_DomainParams_UnsupportedAlgorithm = -1862270965,
        ntfLDS_SI_AA_Info_IncorrectVersion = -1862270964,
        ntfLDS_SI_AA_Info_UnsupportedAlgorithm = -1862270963,
        ntfLDS_SI_AA_Info_InconsistentAlgorithmReference = -1862270962,
        /// <summary>
        /// The storage members are 0x91000100 to 0x91000112, which is 256 above the security-info
        /// block.
        /// </summary>
        ntfLDS_SI_Storage_PACE_Info_NotAvailable = -1862270720,
        ntfLDS_SI_Storage_PACE_Info_NoStdParameters = -1862270719,
        ntfLDS_SI_Storage_PACE_Info_NoMatchingDomainParams = -1862270718,
        ntfLDS_SI_Storage_CA_Info_NotAvailable = -1862270717,
        ntfLDS_SI_Storage_CA_DomainParams_NoRequiredOption = -1862270716,
        ntfLDS_SI_Storage_CA_DomainParams_NotAvailable = -1862270715,
        ntfLDS_SI_Storage_CA_AnonymousInfos = -1862270714,
        ntfLDS_SI_Storage_CA_Info_NoMatchingDomainParams = -1862270713,
        ntfLDS_SI_Storage_CA_Info_NoMatchingPublicKey = -1862270712,
        ntfLDS_SI_Storage_CA_IncorrectInfosQuantity = -1862270711,
        ntfLDS_SI_Storage_TA_Info_NotAvailable = -1862270710,
        ntfLDS_SI_Storage_CardInfoLocator_MultipleEntries = -1862270709,
        ntfLDS_SI_Storage_eIDSecurityInfo_MultipleEntries = -1862270708,
        ntfLDS_SI_Storage_PrivilegedTI_MultipleEntries = -1862270707,
        ntfLDS_SI_Storage_PrivilegedTI_IncorrectUsage = -1862270706,
        ntfLDS_SI_Storage_RI_DomainParams_MultipleEntries = -1862270705,
        ntfLDS_SI_Storage_PACEInfos_NonConsistant = -1862270704,
        ntfLDS_SI_Storage_CS_NonConsistant = -1862270703,
        ntfLDS_SI_Storage_CS_PACE_CAM_Key_Missing = -1862270702,
        /// <summary>
        /// The card-verifiable certificate members are 0x91000201 to 0x91000204, and nothing is
        /// listed at 0x91000200.
        /// </summary>
        ntfLDS_CVCertificate_Profile_IncorrectVersion = -1862270463,
        ntfLDS_CVCertificate_Validity = -1862270462,
        ntfLDS_CVCertificate_NonCVCADomainParameters = -1862270461,
        ntfLDS_CV_Certificate_PrivateKey_IncorrectVersion = -1862270460,
        /// <summary>
        /// This single member sits at 0x91000300.
        /// </summary>
        ntfLDS_TA_PACEStaticBindingUsed = -1862270208,
        /// <summary>
        /// These MLSignerInfo auth members, 0x92000115 to 0x92000119, share their low bits with the
        /// SignerInfo auth members at 0x90000115 to 0x90000119. A member added to one group has no
        /// counterpart in the other unless it is added there too.
        /// </summary>
        ntfLDS_Auth_MLSignerInfo_Certificate_Validity = -1845493483,
        ntfLDS_Auth_MLSignerInfo_Certificate_RootIsNotTrusted = -1845493482,
        ntfLDS_Auth_MLSignerInfo_Certificate_CantFindCSCA = -1845493481,
        ntfLDS_Auth_MLSignerInfo_Certificate_Revoked = -1845493480,
        ntfLDS_Auth_MLSignerInfo_Certificate_SignatureInvalid = -1845493479,
        /// <summary>
        /// These continue the ICAO certificate block at 0x9000024E to 0x90000254, right after the
        /// optional-critical member's 0x9000024D, even though they are listed last.
        /// </summary>
        ntfLDS_ICAO_Certificate_Subject_NonCompliant = -1879047602,
        ntfLDS_ICAO_Certificate_Subject_CommonNameNonCompliant = -1879047601,
        ntfLDS_ICAO_Certificate_Chain_Country_NonMatching = -1879047600,
        ntfLDS_ICAO_Certificate_VisualMrz_Country_NonMatching = -1879047599,
        ntfLDS_ICAO_Certificate_MRZ_Country_NonMatching = -1879047598,
        ntfLDS_ICAO_Certificate_Issuer_CountryNonUpperCase = -1879047597,
        /// <summary>
        /// The trailing comma is legal C#, so a new member can be appended without editing this
        /// line.
        /// </summary>
        ntfLDS_ICAO_Certificate_Subject_CountryNonUpperCase = -1879047596,
    }
}
