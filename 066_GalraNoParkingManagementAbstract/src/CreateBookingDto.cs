/*
 * The create-booking request; it adds nothing to BookingProperties.
 */
namespace GalraNo.ParkingManagement.Abstractions.Models;

public class CreateBookingDto : BookingProperties;
