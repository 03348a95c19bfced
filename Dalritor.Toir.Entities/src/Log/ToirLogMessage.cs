/*
 * Builds the text of a log entry from the kind of operation being logged and the stage that
 * operation has reached. A two-level switch picks a format string, first by action and then by
 * stage, and fills it with the caller's arguments through string.Format. Most format strings come
 * from the LogMessages resource class. Some actions use literals written inline, and a few return
 * text without formatting. Most action and stage pairs that have no case end in
 * ArgumentOutOfRangeException, so callers must pass only the pairs handled here. Nothing is stored
 * between calls.
 */
using System;
using Dalritor.Toir.Entities.Properties;

namespace Dalritor.Toir.Entities.Log
{
    /// <summary>
    /// The class has no fields, so calls share no state. Each result depends on the three
    /// arguments, the LogMessages text and the current culture that string.Format uses when it
    /// turns argument values into text.
    /// </summary>
    public static class ToirLogMessage
    {
        /// <summary>
        /// The args array is declared params, so callers can list values inline. Format items take
        /// them by position: {0} is the first value, {1} the second. If a format names an index
        /// that args does not reach, string.Format throws FormatException, and any extra values are
        /// ignored. Passing an explicit null array makes every formatting branch throw
        /// ArgumentNullException. For example, (CheckStandardCompletness, Start, "A-1") returns the
        /// Start literal of that action with {0} replaced by "A-1".
        /// </summary>
        public static string GetMessage(ToirLogAction logAction, ToirLogActionStage logActionStage, params object[] args)
        {
            // Every outer case either returns or throws, so no case falls into the next. The final
            // default rejects any action without a case, including an integer cast to
            // ToirLogAction that matches no named member.
            switch (logAction)
            {
                // AircraftSpecification shows the shape that most actions below repeat: five
                // stages (Start, Finish, UserCancel, Error, Exception), each mapped to a
                // LogMessages member named Action_Stage. If a new stage is added to
                // ToirLogActionStage, it reaches the inner default of each such switch and throws
                // unless a case is added there.
                case ToirLogAction.AircraftSpecification:
                    // Every branch of this inner switch returns or throws, so the end of the
                    // switch cannot be reached. That is why no break follows it before the next
                    // outer case.
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            // The LogMessages member supplies the format, and its placeholders
                            // decide how many args the caller must pass. Changing the resource
                            // text changes what callers need to supply, even though this line
                            // stays the same.
                            return string.Format(LogMessages.AircraftSpecification_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.AircraftSpecification_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.AircraftSpecification_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.AircraftSpecification_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.AircraftSpecification_Exception, args);
                        default:
                            // The exception gets only the parameter name. Its message says the
                            // argument was out of range but does not show which stage value was
                            // passed.
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // This uses the same five-stage mapping with AikiSpecification_ members. This code
                // never checks the argument count. A mismatch with the resource placeholders only
                // shows up as a FormatException when that stage is logged.
                case ToirLogAction.AikiSpecification:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.AikiSpecification_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.AikiSpecification_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.AikiSpecification_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.AikiSpecification_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.AikiSpecification_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // The args pass through unchanged. Numbers and dates in them are rendered by
                // string.Format without an explicit provider, so their text follows the culture of
                // the calling thread.
                case ToirLogAction.RealDetailsEdit:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.RealDetailsEdit_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.RealDetailsEdit_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.RealDetailsEdit_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.RealDetailsEdit_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.RealDetailsEdit_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // The method keeps no record of earlier calls. It does not check that Start was
                // logged before Finish, UserCancel, Error or Exception. Ordering the stages of one
                // operation is left to the caller.
                case ToirLogAction.AddDetails:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.AddDetails_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.AddDetails_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.AddDetails_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.AddDetails_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.AddDetails_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // The action is switched on before the stage. When both values are invalid, the
                // exception names "logAction", not "logActionStage".
                case ToirLogAction.StandardDetailsEdit:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.StandardDetailsEdit_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.StandardDetailsEdit_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.StandardDetailsEdit_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.StandardDetailsEdit_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.StandardDetailsEdit_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Error and Exception read separate members, so each can have its own text and its
                // own placeholder count. A caller moving from one stage to the other should check
                // that its args still fit.
                case ToirLogAction.FinalizeSpecification:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.FinalizeSpecification_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.FinalizeSpecification_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.FinalizeSpecification_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.FinalizeSpecification_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.FinalizeSpecification_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // How a date argument is rendered depends on any format specifier inside the
                // resource text. Without one, string.Format uses the value's default text form
                // under the current culture.
                case ToirLogAction.EditRecordingStartDate:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.EditRecordingStartDate_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.EditRecordingStartDate_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.EditRecordingStartDate_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.EditRecordingStartDate_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.EditRecordingStartDate_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // This is a plain five-stage mapping to SpecifyGsm_ members. No stage here returns
                // text without formatting, so every stage goes through string.Format.
                case ToirLogAction.SpecifyGsm:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.SpecifyGsm_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.SpecifyGsm_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.SpecifyGsm_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.SpecifyGsm_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.SpecifyGsm_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Creating, delivering and reverting a flying certificate are three separate
                // actions with their own resource members. Each step of the certificate's handling
                // can therefore be told apart in the log by its text alone.
                case ToirLogAction.CreateFlyingCertificate:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.CreateFlyingCertificate_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.CreateFlyingCertificate_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.CreateFlyingCertificate_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.CreateFlyingCertificate_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.CreateFlyingCertificate_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // These are delivery messages for a flying certificate. The mapping matches the
                // create case above, with DeliverFlyingCertificate_ members supplying all five
                // stage texts.
                case ToirLogAction.DeliverFlyingCertificate:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.DeliverFlyingCertificate_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.DeliverFlyingCertificate_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.DeliverFlyingCertificate_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.DeliverFlyingCertificate_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.DeliverFlyingCertificate_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // The revert action mirrors delivery with its own RevertFlyingCertificate_
                // members. A caller that logs the wrong one of these two still gets valid text
                // back, so a mix-up raises no error here.
                case ToirLogAction.RevertFlyingCertificate:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.RevertFlyingCertificate_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.RevertFlyingCertificate_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.RevertFlyingCertificate_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.RevertFlyingCertificate_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.RevertFlyingCertificate_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // UninstallAiki and UninstallAikiFromAiki below are distinct enum members with
                // distinct resource members. Picking the other member still returns a message, so
                // the compiler and this method cannot catch that choice.
                case ToirLogAction.UninstallAiki:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.UninstallAiki_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.UninstallAiki_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.UninstallAiki_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.UninstallAiki_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.UninstallAiki_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // This is the second uninstall variant, mapped to UninstallAikiFromAiki_ members.
                // Its shape and exceptions match the UninstallAiki case above.
                case ToirLogAction.UninstallAikiFromAiki:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.UninstallAikiFromAiki_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.UninstallAikiFromAiki_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.UninstallAikiFromAiki_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.UninstallAikiFromAiki_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.UninstallAikiFromAiki_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Install actions pair with the uninstall ones above. InstallAiki and
                // InstallAikiOnAiki each read their own members for all five stages.
                case ToirLogAction.InstallAiki:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.InstallAiki_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.InstallAiki_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.InstallAiki_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.InstallAiki_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.InstallAiki_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // This is the install variant that reads InstallAikiOnAiki_ members. An unknown
                // stage throws here just as in the neighbouring cases.
                case ToirLogAction.InstallAikiOnAiki:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.InstallAikiOnAiki_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.InstallAikiOnAiki_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.InstallAikiOnAiki_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.InstallAikiOnAiki_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.InstallAikiOnAiki_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // ExchangeAiki has a single action for the whole exchange, so one Start and one
                // closing stage cover both sides of it in the log.
                case ToirLogAction.ExchangeAiki:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.ExchangeAiki_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.ExchangeAiki_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.ExchangeAiki_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.ExchangeAiki_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.ExchangeAiki_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // DeleteAikis reads DeleteAikis_ members for all five stages. The number of items
                // removed, if a resource shows it, has to come in through args.
                case ToirLogAction.DeleteAikis:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.DeleteAikis_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.DeleteAikis_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.DeleteAikis_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.DeleteAikis_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.DeleteAikis_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Copying resources from a standard to a real detail uses its own five members.
                // Whatever names the two details have to reach the text through args.
                case ToirLogAction.CopyResourcesFromStandardToRealDetail:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.CopyResourcesFromStandardToRealDetail_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.CopyResourcesFromStandardToRealDetail_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.CopyResourcesFromStandardToRealDetail_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.CopyResourcesFromStandardToRealDetail_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.CopyResourcesFromStandardToRealDetail_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Reverting an Aiki movement has a separate action from deleting one, which comes
                // further down. The two keep separate texts for every stage.
                case ToirLogAction.RevertAikiMovement:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.RevertAikiMovement_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.RevertAikiMovement_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.RevertAikiMovement_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.RevertAikiMovement_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.RevertAikiMovement_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // This returns before the stage is examined, so every stage value gives the same
                // message, even values other actions reject. This action and the next one never
                // throw ArgumentOutOfRangeException from this method.
                case ToirLogAction.ConvertResourceDetailToNonResource:
                    return string.Format(LogMessages.ConvertResourceDetailToNonResource, args);
                // This mirrors the conversion above in the opposite direction: one resource
                // member, with the stage ignored and only args substituted.
                case ToirLogAction.ConvertNonResourceDetailToResource:
                    return string.Format(LogMessages.ConvertNonResourceDetailToResource, args);
                // RefreshStandardStructure goes back to the full five-stage mapping with
                // RefreshStandardStructure_ members.
                case ToirLogAction.RefreshStandardStructure:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.RefreshStandardStructure_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.RefreshStandardStructure_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.RefreshStandardStructure_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.RefreshStandardStructure_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.RefreshStandardStructure_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // DeleteAikiMovement mirrors RevertAikiMovement above with its own members, so one
                // of these two operations on a movement is not logged under the other's text.
                case ToirLogAction.DeleteAikiMovement:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.DeleteAikiMovement_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.DeleteAikiMovement_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.DeleteAikiMovement_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.DeleteAikiMovement_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.DeleteAikiMovement_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // From here several actions use literals written inline instead of LogMessages
                // members, so editing the resource class leaves their text unchanged. Start,
                // Finish and UserCancel use only {0}. Error and Exception use {0}: {1}, so they
                // need two values.
                case ToirLogAction.CheckCompletness:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format("Запущена операция \"Проверка комплектности изделий в составе АиКИ {0}\"", args);
                        case ToirLogActionStage.Finish:
                            return string.Format("Успешно завершена операция \"Проверка комплектности изделий в составе АиКИ {0}\"", args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format("Пользователь прервал операцию \"Проверка комплектности изделий в составе АиКИ {0}\"", args);
                        case ToirLogActionStage.Error:
                            // With args ("A1", "timeout") the quoted part ends with "A1: timeout".
                            // With only ("A1") string.Format throws FormatException, because index
                            // 1 has no value.
                            return string.Format("Произошла ошибка при выполнении операции \"Проверке комплектности изделий в составе АиКИ {0}: {1}\"", args);
                        case ToirLogActionStage.Exception:
                            return string.Format("Произошла критическая ошибка при выполнении операции \"Проверке комплектности изделий в составе АиКИ {0}: {1}\"", args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // The literals follow the same pattern as the case above: {0} in the first three
                // stages, and {0}: {1} in Error and Exception.
                case ToirLogAction.CheckStandardCompletness:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format("Запущена операция \"Проверка комплектности экземпляров {0}\"", args);
                        case ToirLogActionStage.Finish:
                            return string.Format("Успешно завершена операция \"Проверка комплектности экземпляров {0}\"", args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format("Пользователь прервал операцию \"Проверка комплектности экземпляров {0}\"", args);
                        case ToirLogActionStage.Error:
                            return string.Format("Произошла ошибка при выполнении операции \"Проверка комплектности экземпляров {0}: {1}\"", args);
                        case ToirLogActionStage.Exception:
                            return string.Format("Произошла критическая ошибка при выполнении операции \"Проверка комплектности экземпляров {0}: {1}\"", args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // These are inline literals again. As above, a caller logging Error or Exception
                // must pass a second value after the first.
                case ToirLogAction.CountersAndResourcesEdit:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format("Запущена операция \"Редактирование счётчиков и ресурсов {0}\"", args);
                        case ToirLogActionStage.Finish:
                            return string.Format("Успешно завершена операция \"Редактирование счётчиков и ресурсов {0}\"", args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format("Пользователь прервал операцию \"Редактирование счётчиков и ресурсов {0}\"", args);
                        case ToirLogActionStage.Error:
                            return string.Format("Произошла ошибка при выполнении операции \"Редактирование счётчиков и ресурсов {0}: {1}\"", args);
                        case ToirLogActionStage.Exception:
                            return string.Format("Произошла критическая ошибка при выполнении операции \"Редактирование счётчиков и ресурсов {0}: {1}\"", args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // This inline block has the same placeholder layout. Changing its wording means
                // editing this method, not the resource class.
                case ToirLogAction.EditStandardCertificate:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format("Запущена операция \"Редактирование типовой справки {0}\"", args);
                        case ToirLogActionStage.Finish:
                            return string.Format("Успешно завершена операция \"Редактирование типовой справки {0}\"", args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format("Пользователь прервал операцию \"Редактирование типовой справки {0}\"", args);
                        case ToirLogActionStage.Error:
                            return string.Format("Произошла ошибка при выполнении операции \"Редактирование типовой справки {0}: {1}\"", args);
                        case ToirLogActionStage.Exception:
                            return string.Format("Произошла критическая ошибка при выполнении операции \"Редактирование типовой справки {0}: {1}\"", args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // These inline literals also take {0} for the first three stages, and {0} and {1}
                // for the two failure stages.
                case ToirLogAction.CreateCertificate:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format("Запущена операция \"Создание справки о налете для {0}\"", args);
                        case ToirLogActionStage.Finish:
                            return string.Format("Успешно завершена операция \"Создание справки о налете для {0}\"", args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format("Пользователь прервал операцию \"Создание справки о налете для {0}\"", args);
                        case ToirLogActionStage.Error:
                            return string.Format("Произошла ошибка при выполнении операции \"Создание справки о налете {0}: {1}\"", args);
                        case ToirLogActionStage.Exception:
                            return string.Format("Произошла критическая ошибка при выполнении операции \"Создание справки о налете {0}: {1}\"", args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // This action keeps separate texts from CreateCertificate above, so log lines for
                // creating and for editing the same certificate can be told apart.
                case ToirLogAction.EditCertificate:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format("Запущена операция \"Редактирование справки о налете {0}\"", args);
                        case ToirLogActionStage.Finish:
                            return string.Format("Успешно завершена операция \"Редактирование справки о налете {0}\"", args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format("Пользователь прервал операцию \"Редактирование справки о налете {0}\"", args);
                        case ToirLogActionStage.Error:
                            return string.Format("Произошла ошибка при выполнении операции \"Редактирование справки о налете {0}: {1}\"", args);
                        case ToirLogActionStage.Exception:
                            return string.Format("Произошла критическая ошибка при выполнении операции \"Редактирование справки о налете {0}: {1}\"", args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // ViewCertificate is logged with the same five stages as editing. As in the cases
                // above, its two failure stages need two args.
                case ToirLogAction.ViewCertificate:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format("Запущена операция \"Просмотр справки о налете {0}\"", args);
                        case ToirLogActionStage.Finish:
                            return string.Format("Успешно завершена операция \"Просмотр справки о налете {0}\"", args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format("Пользователь прервал операцию \"Просмотр справки о налете {0}\"", args);
                        case ToirLogActionStage.Error:
                            return string.Format("Произошла ошибка при выполнении операции \"Просмотр справки о налете {0}: {1}\"", args);
                        case ToirLogActionStage.Exception:
                            return string.Format("Произошла критическая ошибка при выполнении операции \"Просмотр справки о налете {0}: {1}\"", args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Start, Finish and UserCancel have no placeholder, so any args are dropped. Error
                // and Exception use only {0}, so here the single value passed lands in {0}. The
                // inline actions above expect two values for those stages.
                case ToirLogAction.FullCertificatesDeliver:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format("Запущена операция \"Актуализация ресурсного состояния\"", args);
                        case ToirLogActionStage.Finish:
                            return string.Format("Успешно завершена операция \"Актуализация ресурсного состояния\"", args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format("Пользователь прервал операцию \"Актуализация ресурсного состояния\"", args);
                        case ToirLogActionStage.Error:
                            return string.Format("Произошла ошибка при выполнении операции \"Актуализация ресурсного состояния: {0}\"", args);
                        case ToirLogActionStage.Exception:
                            return string.Format("Произошла критическая ошибка при выполнении операции \"Актуализация ресурсного состояния: {0}\"", args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // InitialDischargeEdit returns to LogMessages members for all five stages, so its
                // placeholder counts are set by those resources.
                case ToirLogAction.InitialDischargeEdit:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.InitialDischargeEdit_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.InitialDischargeEdit_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.InitialDischargeEdit_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.InitialDischargeEdit_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.InitialDischargeEdit_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Every stage here, including Error and Exception, uses only {0}. A second value
                // in args is ignored, unlike the two-value failure texts of the inline actions
                // above.
                case ToirLogAction.ProlongResources:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format("Запущена операция \"Продление ресурсов у {0}\"", args);
                        case ToirLogActionStage.Finish:
                            return string.Format("Успешно завершена операция \"Продление ресурсов у {0}\"", args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format("Пользователь прервал операцию \"Продление ресурсов у {0}\"", args);
                        case ToirLogActionStage.Error:
                            return string.Format("Произошла ошибка при выполнении операции \"Продление ресурсов у {0}\"", args);
                        case ToirLogActionStage.Exception:
                            return string.Format("Произошла критическая ошибка при выполнении операции \"Продление ресурсов у {0}\"", args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // The UserCancel stage here reads InteractiveProcessPlanning_Cancel, not a member
                // ending in _UserCancel. Anyone searching the resources by the usual naming should
                // look for that name.
                case ToirLogAction.InteractiveProcessPlanning:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.InteractiveProcessPlanning_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.InteractiveProcessPlanning_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.InteractiveProcessPlanning_Cancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.InteractiveProcessPlanning_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.InteractiveProcessPlanning_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Only Finish is handled for this action. Start, UserCancel, Error and Exception
                // all reach the throw below.
                case ToirLogAction.InteractiveProcessPlanningSavingData:
                    if (logActionStage == ToirLogActionStage.Finish)
                    {
                        return string.Format(LogMessages.InteractiveProcessPlanningSavingData_Finish, args);
                    }
                    // Every stage other than Finish reaches this throw.
                    throw new ArgumentOutOfRangeException("logActionStage");
                // Only Finish is accepted, and it returns a fixed literal without calling
                // string.Format. Args are never used for this action.
                case ToirLogAction.InteractivePlanSavingData:
                    if (logActionStage == ToirLogActionStage.Finish)
                    {
                        return "Изменения интерактивного плана сохранены";
                    }
                    throw new ArgumentOutOfRangeException("logActionStage");
                // The flexible certificate actions mirror the flying certificate ones above, each
                // with its own members. DeliverFlexibleCertificate_ supplies these five texts.
                case ToirLogAction.DeliverFlexibleCertificate:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.DeliverFlexibleCertificate_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.DeliverFlexibleCertificate_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.DeliverFlexibleCertificate_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.DeliverFlexibleCertificate_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.DeliverFlexibleCertificate_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // This is the revert counterpart of the flexible certificate delivery, again with
                // separate members for every stage.
                case ToirLogAction.RevertFlexibleCertificate:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.RevertFlexibleCertificate_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.RevertFlexibleCertificate_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.RevertFlexibleCertificate_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.RevertFlexibleCertificate_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.RevertFlexibleCertificate_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // SendCertificateToRework reads its own five members. Whatever identifies the
                // certificate has to be passed in args.
                case ToirLogAction.SendCertificateToRework:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.SendCertificateToRework_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.SendCertificateToRework_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.SendCertificateToRework_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.SendCertificateToRework_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.SendCertificateToRework_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // AutomaticPlanning follows the full five-stage mapping. It has no link to the
                // interactive planning actions above, which read different members.
                case ToirLogAction.AutomaticPlanning:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.AutomaticPlanning_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.AutomaticPlanning_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.AutomaticPlanning_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.AutomaticPlanning_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.AutomaticPlanning_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // This action and the next both read the ZadaniePlanovoyNarabotkiEdit_ members.
                // Their log text is identical for the same args, so the message alone does not
                // show which of the two actions was logged.
                case ToirLogAction.ZadaniePlanovoyNarabotkiPoTipamVs:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.ZadaniePlanovoyNarabotkiEdit_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.ZadaniePlanovoyNarabotkiEdit_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.ZadaniePlanovoyNarabotkiEdit_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.ZadaniePlanovoyNarabotkiEdit_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.ZadaniePlanovoyNarabotkiEdit_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // This is the second action that shares those members. Changing one of those
                // resources changes the messages of both actions.
                case ToirLogAction.ZadaniePlanovoyNarabotkiDlyaVs:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.ZadaniePlanovoyNarabotkiEdit_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.ZadaniePlanovoyNarabotkiEdit_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.ZadaniePlanovoyNarabotkiEdit_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.ZadaniePlanovoyNarabotkiEdit_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.ZadaniePlanovoyNarabotkiEdit_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // MoveAikiToWarehouse uses the standard five-stage mapping with its own members.
                case ToirLogAction.MoveAikiToWarehouse:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.MoveAikiToWarehouse_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.MoveAikiToWarehouse_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.MoveAikiToWarehouse_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.MoveAikiToWarehouse_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.MoveAikiToWarehouse_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // CreateAiki uses the standard mapping. Its Start and Finish texts come from
                // CreateAiki_ members, not from the install or move members above.
                case ToirLogAction.CreateAiki:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.CreateAiki_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.CreateAiki_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.CreateAiki_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.CreateAiki_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.CreateAiki_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // JoinProcesses is a plain five-stage mapping. Every stage goes through
                // string.Format with the given args.
                case ToirLogAction.JoinProcesses:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return string.Format(LogMessages.JoinProcesses_Start, args);
                        case ToirLogActionStage.Finish:
                            return string.Format(LogMessages.JoinProcesses_Finish, args);
                        case ToirLogActionStage.UserCancel:
                            return string.Format(LogMessages.JoinProcesses_UserCancel, args);
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.JoinProcesses_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.JoinProcesses_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Start, Finish and UserCancel return fixed literals without calling
                // string.Format, so args are not read for those stages.
                case ToirLogAction.InteractivePlanOfTechInspections:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return "Запущен интерактивный план ТО";
                        case ToirLogActionStage.Finish:
                            return "Успешно завершена работа с интерактивным планом ТО";
                        case ToirLogActionStage.UserCancel:
                            return "Пользователь прервал работу с интерактивным планом ТО";
                        case ToirLogActionStage.Error:
                            return string.Format("Произошла ошибка при работе с интерактивным планом ТО : ", args);
                        case ToirLogActionStage.Exception:
                            return string.Format("Произошла критическая ошибка в работе интерактивного плана ТО: ", args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Only Error is singled out. Every other stage value, including Start, Finish and
                // any unnamed enum value, returns the second literal. This action never throws
                // here, and args are never used.
                case ToirLogAction.InsertChargeOff97AccountReportData:
                    if (logActionStage == ToirLogActionStage.Error)
                    {
                        return "Формирование данных для отчета Списание 97 счета прошло с ошибками.";
                    }
                    // Any stage that is not Error ends here, so this literal is also the result
                    // for UserCancel and Exception.
                    return "Формирование данных отчета Списание 97 счета.";
                // This mirrors the insert action above: an Error literal and one shared literal
                // for all other stages, with no exception and no use of args.
                case ToirLogAction.DeleteChargeOff97AccountReportData:
                    if (logActionStage == ToirLogActionStage.Error)
                    {
                        return "Удаление данных отчета Списание 97 счета прошло с ошибками.";
                    }
                    return "Удаление данных отчета Списание 97 счета.";
                // Only Start, Finish and UserCancel are handled. Error and Exception fall to the
                // default and throw, unlike most actions above, so a caller logging a failure of
                // this operation must not pass those stages.
                case ToirLogAction.CloseAccountingPeriod:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return "Запущена операция <Закрытие отчетного периода>";
                        case ToirLogActionStage.Finish:
                            return "Закрытие отчетного периода {0} прошло успешно";
                        case ToirLogActionStage.UserCancel:
                            return "Пользователь отменил работу операции <Закрытие отчетного периода>";
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Opening a period mirrors closing one. The same three stages are handled, and
                // Error or Exception throw ArgumentOutOfRangeException.
                case ToirLogAction.OpenAccountingPeriod:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return "Запущена операция <Открытие отчетного периода>";
                        case ToirLogActionStage.Finish:
                            return "Открытие отчетного периода {0} прошло успешно";
                        case ToirLogActionStage.UserCancel:
                            return "Пользователь отменил работу операции <Открытие отчетного периода>";
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // Start, Finish and UserCancel return the resource text directly, without
                // string.Format. Args are unused for those stages, and any braces in those
                // resources come back as they are rather than causing a FormatException. Error and
                // Exception do format with args.
                case ToirLogAction.MergeDuplicates:
                    switch (logActionStage)
                    {
                        case ToirLogActionStage.Start:
                            return LogMessages.MergeDuplicates_Start;
                        case ToirLogActionStage.Finish:
                            return LogMessages.MergeDuplicates_Finish;
                        case ToirLogActionStage.UserCancel:
                            return LogMessages.MergeDuplicates_UserCancel;
                        case ToirLogActionStage.Error:
                            return string.Format(LogMessages.MergeDuplicates_Error, args);
                        case ToirLogActionStage.Exception:
                            return string.Format(LogMessages.MergeDuplicates_Exception, args);
                        default:
                            throw new ArgumentOutOfRangeException("logActionStage");
                    }
                // This throw is reached by any action value without a case above, whatever the
                // stage.
                default:
                    throw new ArgumentOutOfRangeException("logAction");
            }
        }
    }
}
