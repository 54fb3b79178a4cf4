/*
 * Turns an event code of type EventsKeysAmt8000 into a Portuguese label, using one stateless
 * extension method that switches over the code. Alarm, trouble, arming and disarming, test and PGM
 * events each get a fixed literal. Restoration events carry their own literal rather than one
 * derived from the base event. Any value without a case, such as an integer cast to the enum that
 * matches none, comes back as "N/A".
 */
namespace Amt2k.Protocol.Models
{
	/// <summary>
	/// Static and non-nested, which C# requires for a class that hosts an extension method.
	/// </summary>
	public static class EventKeyExtensionsAmt8000
	{
		/// <summary>
		/// Used as key.GiveMeTheName(). The enum argument cannot be null, and every branch, default
		/// included, assigns a non-empty literal, so the result is never null or empty. The method
		/// shares its name with the ErrorsTypeAmt8000 extension, and the compiler picks between
		/// them by the argument's enum type.
		/// </summary>
		public static string GiveMeTheName(this EventsKeysAmt8000 key)
		{
			// Every branch overwrites this, so this initial value never reaches the caller.
			var s = string.Empty;

			// The match is by exact value only, with no grouping logic, so each code, restoration
			// codes included, is listed on its own.
			switch (key)
			{
				// Deactivations and activations are separate codes with separate cases, split by
				// source: the user here, then remote, automatic, under coercion, and via keypad or
				// telephone further down.
				case EventsKeysAmt8000.USER_DEACTIVATION:
					s = "Desativação pelo usuário";
					break;
				case EventsKeysAmt8000.ZONE_ALARM:
					s = "Disparo de zona";
					break;
				case EventsKeysAmt8000.ZONE_24HS_ALARM:
					s = "Disparo zona 24 horas";
					break;
				case EventsKeysAmt8000.SILENT_ALARM:
					s = "Disparo silencioso";
					break;
				case EventsKeysAmt8000.MEDICAL_EMERGENCY:
					s = "Emergência Médica";
					break;
				case EventsKeysAmt8000.FIRE_ALARM:
					s = "Incêndio";
					break;
				case EventsKeysAmt8000.AUDIBLE_PANIC:
					s = "Pânico Audível";
					break;
				case EventsKeysAmt8000.SILENT_PANIC:
					s = "Pânico Silencioso";
					break;
				case EventsKeysAmt8000.PERIMETRAL_ALARM:
					s = "Disparo Perimetral";
					break;
				// The wired sensor troubles from here to SENSOR_LOW_BATTERY are followed by
				// wireless counterparts with distinct labels, so the two kinds stay apart in a
				// log.
				case EventsKeysAmt8000.SENSOR_WIRE_CUT:
					s = "Corte fio do sensor";
					break;
				case EventsKeysAmt8000.SENSOR_WIRE_SHORT_CIRCUIT:
					s = "Curto circuito fio sensor";
					break;
				case EventsKeysAmt8000.SENSOR_TAMPER:
					s = "Tamper sensor";
					break;
				case EventsKeysAmt8000.SENSOR_LOW_BATTERY:
					s = "Bateria baixa";
					break;
				case EventsKeysAmt8000.WIRELESS_DEVICE_FAIL:
					s = "Falha dispositivo sem fio";
					break;
				case EventsKeysAmt8000.REPEATER_FAIL:
					s = "Falha repetidor";
					break;
				case EventsKeysAmt8000.WIRELESS_DEVICE_LOW_BATTERY:
					s = "Bateria baixa dispositivo sem fio";
					break;
				case EventsKeysAmt8000.WIRELESS_DEVICE_TAMPER:
					s = "Tamper dispositivo sem fio";
					break;
				case EventsKeysAmt8000.RF_JAMMING:
					s = "Jamming de RF";
					break;
				case EventsKeysAmt8000.RF_SUPERVISION_FAIL:
					s = "Falha supervisão de RF";
					break;
				case EventsKeysAmt8000.ZONE_BYPASS:
					s = "Bypass de zona";
					break;
				case EventsKeysAmt8000.AUTOMATIC_BYPASS:
					s = "Bypass automático";
					break;
				case EventsKeysAmt8000.AC_FAIL:
					s = "Falha rede elétrica";
					break;
				case EventsKeysAmt8000.MAIN_BATTERY_LOW:
					s = "Bateria principal baixa do sensor";
					break;
				case EventsKeysAmt8000.MAIN_BATTERY_MISSING:
					s = "Bateria principal ausente";
					break;
				case EventsKeysAmt8000.MAIN_AUX_OVERLOAD:
					s = "Sobrecorrente saída auxiliar";
					break;
				case EventsKeysAmt8000.SIREN_FAIL:
					s = "Falha Sirene";
					break;
				case EventsKeysAmt8000.PHONELINE_FAIL:
					s = "Falha linha telefônica";
					break;
				case EventsKeysAmt8000.REMOTE_DEACTIVATION:
					s = "Desativação remota";
					break;
				case EventsKeysAmt8000.AUTO_DEACTIVATION:
					s = "Auto desativação";
					break;
				case EventsKeysAmt8000.COERCION_DEACTIVATION:
					s = "Desativação sob coação";
					break;
				case EventsKeysAmt8000.SYSTEM_RESET:
					s = "Reset sistema";
					break;
				case EventsKeysAmt8000.PANEL_PROGRAMMING_CHANGE:
					s = "Programação alterada";
					break;
				case EventsKeysAmt8000.EVENT_COMMUNICATION_FAIL:
					s = "Falha ao comunicar evento";
					break;
				case EventsKeysAmt8000.WRONG_PASSWORD:
					s = "Evento senha incorreta";
					break;
				case EventsKeysAmt8000.REMOTE_ACCESS:
					s = "Acesso remoto";
					break;
				case EventsKeysAmt8000.MANUAL_TEST:
					s = "Teste manual";
					break;
				case EventsKeysAmt8000.PERIODICAL_TEST:
					s = "Teste periódico";
					break;
				case EventsKeysAmt8000.EVENTS_BUFFER_RESET:
					s = "Reset do buffer de eventos";
					break;
				case EventsKeysAmt8000.EVENTS_BUFFER_OVERFLOW:
					s = "Overflow buffer de eventos";
					break;
				case EventsKeysAmt8000.DATE_TIME_RESET:
					s = "Reset data e hora";
					break;
				case EventsKeysAmt8000.USER_ACTIVATION:
					s = "Ativação pelo usuário";
					break;
				case EventsKeysAmt8000.STAY_ACTIVATION:
					s = "Ativação stay";
					break;
				// Restoration labels are stored as full literals, not built from the base label.
				// For many pairs the result is the base text with "Restauração " in front:
				// ZONE_ALARM gives "Disparo de zona" and ZONE_ALARM_RESTORATION gives "Restauração
				// Disparo de zona". Some pairs differ in wording, such as SENSOR_TAMPER and its
				// restoration, so editing a base label needs a matching edit to its restoration.
				case EventsKeysAmt8000.ZONE_ALARM_RESTORATION:
					s = "Restauração Disparo de zona";
					break;
				case EventsKeysAmt8000.ZONE_24HS_ALARM_RESTORATION:
					s = "Restauração Disparo zona 24 horas";
					break;
				case EventsKeysAmt8000.SILENT_ALARM_RESTORATION:
					s = "Restauração Disparo silencioso";
					break;
				case EventsKeysAmt8000.MEDICAL_EMERGENCY_RESTORATION:
					s = "Restauração Emergência Médica";
					break;
				case EventsKeysAmt8000.FIRE_ALARM_RESTORATION:
					s = "Restauração Incêndio";
					break;
				case EventsKeysAmt8000.AUDIBLE_PANIC_RESTORATION:
					s = "Restauração Pânico Audível";
					break;
				case EventsKeysAmt8000.SILENT_PANIC_RESTORATION:
					s = "Restauração Pânico Silencioso";
					break;
				case EventsKeysAmt8000.PERIMETRAL_ALARM_RESTORATION:
					s = "Restauração Disparo Perimetral";
					break;
				case EventsKeysAmt8000.SENSOR_WIRE_CUT_RESTORATION:
					s = "Restauração Corte fio do sensor";
					break;
				case EventsKeysAmt8000.SENSOR_WIRE_SHORT_CIRCUIT_RESTORATION:
					s = "Restauração Curto circuito fio sensor";
					break;
				case EventsKeysAmt8000.SENSOR_TAMPER_RESTORATION:
					s = "Restauração Tamper do sensor";
					break;
				case EventsKeysAmt8000.SENSOR_LOW_BATTERY_RESTORATION:
					s = "Restauração Bateria baixa";
					break;
				case EventsKeysAmt8000.WIRELESS_DEVICE_FAIL_RESTORATION:
					s = "Restauração Falha dispositivo sem fio";
					break;
				case EventsKeysAmt8000.REPEATER_FAIL_RESTORATION:
					s = "Restauração Falha repetidor";
					break;
				case EventsKeysAmt8000.WIRELESS_DEVICE_LOW_BATTERY_RESTORATION:
					s = "Restauração Bateria baixa dispositivo sem fio";
					break;
				case EventsKeysAmt8000.WIRELESS_DEVICE_TAMPER_RESTORATION:
					s = "Restauração Tamper dispositivo sem fio";
					break;
				case EventsKeysAmt8000.RF_JAMMING_RESTORATION:
					s = "Restauração Jamming de RF";
					break;
				case EventsKeysAmt8000.RF_SUPERVISION_FAIL_RESTORATION:
					s = "Restauração Falha supervisão de RF";
					break;
				case EventsKeysAmt8000.ZONE_BYPASS_RESTORATION:
					s = "Restauração Bypass de zona";
					break;
				case EventsKeysAmt8000.AUTOMATIC_BYPASS_RESTORATION:
					s = "Restauração Bypass automático";
					break;
				case EventsKeysAmt8000.AC_FAIL_RESTORATION:
					s = "Restauração Falha rede elétrica";
					break;
				case EventsKeysAmt8000.MAIN_BATTERY_LOW_RESTORATION:
					s = "Restauração Bateria principal baixa";
					break;
				case EventsKeysAmt8000.MAIN_BATTERY_MISSING_RESTORATION:
					s = "Restauração Bateria principal ausente";
					break;
				case EventsKeysAmt8000.MAIN_AUX_OVERLOAD_RESTORATION:
					s = "Restauração Sobrecorrente saída auxiliar";
					break;
				case EventsKeysAmt8000.SIREN_FAIL_RESTORATION:
					s = "Restauração Falha Sirene";
					break;
				case EventsKeysAmt8000.PHONELINE_FAIL_RESTORATION:
					s = "Restauração Falha linha telefônica";
					break;
				// These are the activation counterparts of the remote, automatic and coercion
				// deactivations above.
				case EventsKeysAmt8000.REMOTE_ACTIVATION:
					s = "Ativação remota";
					break;
				case EventsKeysAmt8000.AUTO_ACTIVATION:
					s = "Auto ativação";
					break;
				case EventsKeysAmt8000.RAPID_ACTIVATION:
					s = "Ativação rápida";
					break;
				case EventsKeysAmt8000.COERCION_ACTIVATION:
					s = "Ativação sob coação";
					break;
				case EventsKeysAmt8000.EVENT_COMMUNICATION_FAIL_RESTORATION:
					s = "Restauração Falha ao comunicar evento";
					break;
				case EventsKeysAmt8000.REMOTE_ACTIVATION_KEYBOARD_TELEPHONE:
					s = "Ativação via teclado ou telefone";
					break;
				case EventsKeysAmt8000.REMOTE_DEACTIVATION_KEYBOARD_TELEPHONE:
					s = "Desativação via teclado ou telefone";
					break;
				// The label is the bare word Tamper and names no device, unlike the sensor,
				// wireless and siren tamper labels.
				case EventsKeysAmt8000.KEYPAD_TAMPER:
					s = "Tamper";
					break;
				case EventsKeysAmt8000.REPAIR_CALL:
					s = "Solicitação de manutenção";
					break;
				case EventsKeysAmt8000.KEYPAD_TAMPER_RESTORATION:
					s = "Restauração de tamper";
					break;
				case EventsKeysAmt8000.SIREN_TAMPER_RESTORATION:
					s = "Restauração de tamper da sirene";
					break;
				// PGM output events: this case labels its switching off, the next its switching
				// on.
				case EventsKeysAmt8000.EVENT_PGM_DESACTIVATION:
					s = "Desacionamento da PGM";
					break;
				case EventsKeysAmt8000.EVENT_PGM_ACTIVATION:
					s = "Acionamento da PGM";
					break;
				// Any unlisted value is labelled N/A, so a new event key added to
				// EventsKeysAmt8000 needs its own case here to get a readable name.
				default:
					s = "N/A";
					break;
			}

			return s;
		}
	}
}
