/*
 * The update request for a parking space; it adds nothing to ParkingSpaceProperties.
 */
namespace GalraNo.ParkingManagement.Abstractions.Models;

public class UpdateParkingSpaceDto : ParkingSpaceProperties;
