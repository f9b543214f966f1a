/*
 * The update-booking request; it adds nothing to BookingProperties.
 */
namespace GalraNo.ParkingManagement.Abstractions.Models;

public class UpdateBookingDto : BookingProperties;
