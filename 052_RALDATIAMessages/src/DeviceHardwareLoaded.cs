/*
 * Declared with no body at all, so an instance holds no data beyond its type.
 */
namespace RALDATIA.Messages;

public class DeviceHardwareLoaded;
