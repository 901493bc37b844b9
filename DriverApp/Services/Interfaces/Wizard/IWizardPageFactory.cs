/*
 * Contract for building the ordered question pages of a wizard from activity data. Three of the
 * builders take the same activity details, identifier parameter, depot list and
 * transport-after-first-service model. The breakdown-assistance and salvage variants also take
 * cause-and-solution data, while the general variant does not. The last builder works from the
 * activity details alone.
 */
using System.Collections.Generic;
using DriverApp.Domain;
using DriverApp.Models;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services.Interfaces.Wizard
{
    public interface IWizardPageFactory
    {
        IReadOnlyList<IQuestionPage> CreateBreakdownAssistancePages(
            ActivityDetails details,
            ActivityIdParameter parameter,
            DepotList depotList,
            CauseAndSolutionsDto causeAndSolutions,
            TransportAfterFirstServiceModel transportAfterFirstService);

        IReadOnlyList<IQuestionPage> CreateSalvagePages(
            ActivityDetails details,
            ActivityIdParameter parameter,
            DepotList depotList,
            CauseAndSolutionsDto causeAndSolutions,
            TransportAfterFirstServiceModel transportAfterFirstService);

        IReadOnlyList<IQuestionPage> CreatePages(
            ActivityDetails details,
            ActivityIdParameter parameter,
            DepotList depotList,
            TransportAfterFirstServiceModel transportAfterFirstService);

        IReadOnlyList<IQuestionPage> CreateImPages(ActivityDetails activityDetails);
    }
}
