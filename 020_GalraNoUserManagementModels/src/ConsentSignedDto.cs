/*
 * Record of a signed consent: its own Id for IModelWithId, the signed FileId, a name, a download
 * URL and the signing time.
 */
using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.UserManagement.Models;

public class ConsentSignedDto: IModelWithId
{
    public Guid Id { get; set; }
    
    public Guid FileId { get; set; }
    
    public string Name { get; set; }
    
    public string DownloadUrl { get; set; }
    
    public DateTime SignDateTime { get; set; }
}
