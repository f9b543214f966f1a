/*
 * Declares AutoRunService as an empty implementation of IAutoRunService.
 */
using System.Windows;
using RALDATIA.Agent.Shared.Interfaces;
using Microsoft.Win32;
using NLog;

namespace RALDATIA.Agent.Services;

public class AutoRunService : IAutoRunService
{
}
