/*
 * Carries a previous action code and a previous reason code as two settable ReasonCode values,
 * either of which may be null, with no logic of its own.
 */
using InStoreApp.Models;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.ApplicationModel;
using Mopups.Interfaces;

namespace InStoreApp.Bottomsheets.ReasonActionCode;

public class PreviousReasonAndActionCodeModel
{
    public ReasonCode? PreviousActionCode { get; set; }

    public ReasonCode? PreviousReasonCode { get; set; }
}
